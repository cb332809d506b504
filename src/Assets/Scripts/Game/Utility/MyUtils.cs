using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelnoFen.Utility
{
    public static class MyUtils
    {
        // wall-clock time, in seconds since 1970 (UTC)
        public static long getTimeSec()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        // squared distance on the ground (y ignored): callers compare it with squared limits
        public static float getDistanceXZ(Vector3 a, Vector3 b)
        {
            float x = a.x - b.x;
            float z = a.z - b.z;
            return x * x + z * z;
        }

        public static float getDistanceXZ(Transform a, Transform b)
        {
            return getDistanceXZ(a.position, b.position);
        }

        // a point on the ground around zero whose squared distance lies between the two squared distances
        public static Vector3 GetRandomPoint(float minDistanceSqr, float maxDistanceSqr)
        {
            float distance = (float)Math.Sqrt(UnityEngine.Random.Range(minDistanceSqr, maxDistanceSqr));
            float angle = UnityEngine.Random.Range(0f, 2f * Mathf.PI);
            return new Vector3(Mathf.Cos(angle) * distance, 0f, Mathf.Sin(angle) * distance);
        }

        // the point nearest to position, Vector3.zero when there is none
        public static Vector3 GetNear(Vector3 position, List<Vector3> points)
        {
            Vector3 near = Vector3.zero;
            float best = float.MaxValue;
            if (points == null)
                return near;
            foreach (Vector3 point in points)
            {
                float distance = (point - position).sqrMagnitude;
                if (distance < best)
                {
                    best = distance;
                    near = point;
                }
            }
            return near;
        }

        // signed angle in degrees from a to b around axis (around the up axis: positive to the right)
        public static float AngleAroundAxis(Vector3 a, Vector3 b, Vector3 axis)
        {
            a = Vector3.ProjectOnPlane(a, axis);
            b = Vector3.ProjectOnPlane(b, axis);
            float angle = Vector3.Angle(a, b);
            return Vector3.Dot(axis, Vector3.Cross(a, b)) < 0f ? -angle : angle;
        }

        // signed turn on the ground (around the up axis) from a to b
        public static float AngleAroundAxisZ(Vector3 a, Vector3 b)
        {
            return AngleAroundAxis(a, b, Vector3.up);
        }
    }
}
