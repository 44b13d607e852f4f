/*
 * Plain struct carrying a path query's outside value, tangent vector and segment index.
 */
using UnityEngine;

 namespace UnitySteer
{
    public struct PathRelativePosition
    {
        public float Outside;
        public Vector3 Tangent;
        public int SegmentIndex;
    }
}
