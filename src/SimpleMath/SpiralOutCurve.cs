/*
 * Traces a spiral that grows outward from the start point, rotating the start-to-end vector about
 * the Z axis while scaling it by t. At t = 1 the point lands on the end point only when
 * m_Frequency is a whole number. GetCurveLength returns the circumference of a circle whose radius
 * is the full vector.
 */
using SimpleMath;
using UnityEngine;

namespace SimpleMath
{
    public struct SpiralOutCurve : ICurve
    {
        private Vector3 m_StartPoint;
        private Vector3 m_EndPoint;
        private Vector3 m_ThisVector;

        public float m_Frequency;

        public SpiralOutCurve(Vector3 i_StartPoint, Vector3 i_EndPoint)
        {
            m_StartPoint = i_StartPoint;
            m_EndPoint = i_EndPoint;
            m_ThisVector = m_EndPoint - m_StartPoint;
            m_Frequency = 1f;
        }

        public SpiralOutCurve Setup(float i_Frequency)
        {
            m_Frequency = i_Frequency;
            return (this);
        }

        public Vector3 GetPointAtTime(float t)
        {
            // With m_Frequency 0.5, t = 1 turns the vector 180 degrees, giving start minus the
            // vector.
            return (m_StartPoint + Quaternion.AngleAxis(t * m_Frequency * 360f, Vector3.forward) * m_ThisVector * t);
        }

        public float GetCurveLength()
        {
            return (m_ThisVector.magnitude * Mathf.PI * 2f);
        }

        public Vector3 GetForward()
        {
            return (m_ThisVector);
        }

        public CurveType GetCurveType()
        {
            return (CurveType.SpiralOut);
        }
    }
}
