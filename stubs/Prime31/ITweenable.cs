// Stand-in for Prime31 ZestKit: ITweenable, the base of src/Prime31/ZestKit/ITweenControl.cs.
namespace Prime31.ZestKit
{
	public interface ITweenable
	{
		/// <summary>Advances the tween a frame; true once it has finished.</summary>
		bool tick();

		void recycleSelf();

		bool isRunning();

		void start();

		void pause();

		void resume();

		void stop( bool bringToCompletion = false );
	}
}
