using UnityEngine;

/// <summary>
/// A cubic Bezier path between two points, for pieces that fly off the board. setPoint gives a
/// single arc, setPoint2 a wavy S-shaped path; CalculateBezierPoint walks it with t from 0 to 1.
/// </summary>
public class CurvePath
{
	private Vector3 p0;
	private Vector3 p1;
	private Vector3 p2;
	private Vector3 p3;

	/// <summary>
	/// An arc that swings out to the side away from the target and comes up into it from below,
	/// bulging by half the distance.
	/// </summary>
	public void setPoint(Vector3 start, Vector3 end)
	{
		float bulge = Vector3.Distance(start, end) / 2f;
		float side = (end.x >= start.x) ? -1f : 1f;
		p0 = start;
		p1 = start + new Vector3(side * bulge, -bulge / 2f, 0f);
		p2 = end + new Vector3(0f, -bulge, 0f);
		p3 = end;
	}

	/// <summary>
	/// An S-shaped path: the control points sit a third and two thirds of the way along, pushed to
	/// opposite sides of the straight line by a third of its length.
	/// </summary>
	public void setPoint2(Vector3 start, Vector3 end)
	{
		Vector3 line = end - start;
		Vector3 normal = new Vector3(-line.y, line.x, 0f).normalized * (line.magnitude / 3f);
		p0 = start;
		p1 = start + line / 3f + normal;
		p2 = start + line * 2f / 3f - normal;
		p3 = end;
	}

	/// <summary>
	/// t is clamped to 0..1, so callers that overshoot on their last step land on the end point.
	/// </summary>
	public Vector3 CalculateBezierPoint(float t)
	{
		t = Mathf.Clamp01(t);
		float u = 1f - t;
		return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
	}
}
