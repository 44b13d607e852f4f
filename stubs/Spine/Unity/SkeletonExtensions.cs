// Stand-in for spine-unity (Spine.Unity.SkeletonExtensions): the Unity Color helper for a skeleton.
using UnityEngine;

namespace Spine.Unity
{
	public static class SkeletonExtensions
	{
		public static void SetColor(this Skeleton skeleton, Color color)
		{
			skeleton.a = color.a;
			skeleton.r = color.r;
			skeleton.g = color.g;
			skeleton.b = color.b;
		}
	}
}
