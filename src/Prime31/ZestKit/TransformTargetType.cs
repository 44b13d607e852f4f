namespace Prime31.ZestKit
{
	/// <summary>
	/// Values run 0 to 4 by position; Position is the default.
	/// </summary>
	public enum TransformTargetType
	{
		Position, // transform.position 
		LocalPosition, // transform.localPosition
		LocalScale, // transform.localScale
		EulerAngles, // tranfsorm.eulerAngles
		LocalEulerAngles // transform.localEulerAngles
	}
}
