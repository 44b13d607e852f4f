namespace Prime31.ZestKit
{
	/// <summary>
	/// None is 0, so a default loop type plays once.
	/// </summary>
	public enum LoopType
	{
		/// <summary>
		/// play once and stop
		/// </summary>
		None,

		/// <summary>
		/// play once and then restart from the beginning.
		/// </summary>
		RestartFromBeginning,

		/// <summary>
		/// play once and then immediately play the tween in reverse.
		/// </summary>
		PingPong	
	}
}
