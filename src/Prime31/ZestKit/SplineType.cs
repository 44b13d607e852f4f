/*
 * Curve shapes for spline tweens, from straight line to Catmull-Rom and Bezier.
 */
namespace Prime31.ZestKit
{
	public enum SplineType
	{
		StraightLine,
		QuadraticBezier,
		CubicBezier,
		CatmullRom,
		Bezier
	}
}
