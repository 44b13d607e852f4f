namespace Prime31.ZestKit
{
	/// <summary>
	/// T must be a value type, such as float, Vector3 or Color.
	/// </summary>
	public interface ITweenTarget<T> where T : struct
	{
		/// <summary>
		/// sets the currently tweened value
		/// </summary>
		void setTweenedValue( T value );

		/// <summary>
		/// gets the currently tweened value
		/// </summary>
		T getTweenedValue();

		/// <summary>
		/// gets the target object. can be null
		/// </summary>
		/// <returns>The target object.</returns>
		object getTargetObject();
	}
}
