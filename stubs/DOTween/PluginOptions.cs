// Stand-in for DOTween (DG.Tweening.Plugins.Options and AxisConstraint): the options of float, vector and color tweens.
namespace DG.Tweening
{
	public enum AxisConstraint
	{
		None = 0, X = 2, Y = 4, Z = 8
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct VectorOptions
	{
		public AxisConstraint axisConstraint;
	}

	public struct FloatOptions
	{
	}

	public struct ColorOptions
	{
		public bool alphaOnly;
	}
}
