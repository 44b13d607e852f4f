using System.Collections;

namespace Prime31.ZestKit
{
	/// <summary>
	/// Backward jumps replay from the start, so their cost grows with elapsedTime;
	/// waitForCompletion's enumerator only waits when run as a coroutine.
	/// </summary>
	public interface ITweenControl : ITweenable
	{
		/// <summary>
		/// ITweenControl's can store objects related to their tween type.
		/// </summary>
		/// <value>The context.</value>
		object context { get; }

		/// <summary>
		/// jumps the tween to the given point in its timeline. Backwards jumps are accomplished by resetting the tween
		/// to its beginning value and then replaying it up to the given elapsed time (non-ZestKit loops will add some overhead).
		/// </summary>
		/// <param name="elapsedTime">Elapsed time.</param>
		void jumpToElapsedTime( float elapsedTime );

		/// <summary>
		/// returns a coroutine you can yield to to wait for the tween to complete
		/// </summary>
		IEnumerator waitForCompletion();

		/// <summary>
		/// gets the target object
		/// </summary>
		/// <returns>The target object.</returns>
		object getTargetObject();
	}
}
