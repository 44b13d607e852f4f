// Stand-in for DOTween (DG.Tweening): the eases the game names (with DOTween's values) and the TweenCallback delegate.
namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Linear = 1,
		OutQuad = 6,
		InOutQuart = 13,
		InBack = 26,
		OutBack = 27,
		Flash = 32
	}
}
