/*
 * A curve sampled by time, which reports its forward direction, its length and its kind.
 */
using UnityEngine;

namespace SimpleMath
{
    public interface ICurve
    {
        Vector3 GetPointAtTime(float t);
        Vector3 GetForward();
        float GetCurveLength();
        CurveType GetCurveType();
    }
}
