/*
 * Describes a sine wave laid along the straight segment between two points, sampled by a parameter
 * t that GetCurveLength runs from 0 to 1. The constructors and ResetPoint store the start point,
 * the segment vector and a perpendicular to it. Setup replaces the wave parameters. GetPointAtTime
 * builds every point, and GetCurveLength estimates arc length by summing chords between sampled
 * points.
 */
using SimpleMath;
using UnityEngine;


namespace SimpleMath
{
    public struct SinCurve : ICurve
    {
        private const int SampleCount = 20;
        private Vector3 m_StartPoint;
        private Vector3 m_ThisVector;
        private Vector3 m_NormalVector;

        public float m_Frequency;
        public float m_Amplitude;
        public Vector2 m_Offset;

        public SinCurve(Vector3 i_StartPoint, Vector3 i_EndPoint)
        {
            m_StartPoint = i_StartPoint;
            m_ThisVector = i_EndPoint - i_StartPoint;
            // Rotates the segment 90 degrees clockwise in the XY plane and drops its z, keeping
            // its length, so amplitude is measured in segment lengths: (4,0,0) gives (0,-4,0).
            m_NormalVector = new Vector3(m_ThisVector.y, -(m_ThisVector.x), 0f);
            m_Offset = Vector2.zero;
            m_Amplitude = m_Frequency = 1f;
        }

        public SinCurve(Vector3 i_StartPoint, Vector3 i_EndPoint, float i_frequency, float i_amplitude)
        {
            m_StartPoint = i_StartPoint;
            m_ThisVector = i_EndPoint - i_StartPoint;
            m_NormalVector = new Vector3(m_ThisVector.y, -(m_ThisVector.x), 0f);
            m_Amplitude = i_amplitude;
            m_Frequency = i_frequency;
            m_Offset = Vector2.zero;
        }

        public SinCurve Setup(float i_Frequency, float i_Amplitude, float i_OffsetX, float i_OffsetY)
        {
            m_Frequency = i_Frequency;
            m_Amplitude = i_Amplitude;
            m_Offset = new Vector2(i_OffsetX, i_OffsetY);
            // Returns a copy of the updated struct, so a call can be chained directly after a
            // constructor.
            return (this);
        }

        public void ResetPoint(Vector3 i_StartPoint, Vector3 i_EndPoint)
        {
            m_StartPoint = i_StartPoint;
            m_ThisVector = i_EndPoint - i_StartPoint;
            m_NormalVector = new Vector3(m_ThisVector.y, -(m_ThisVector.x), 0f);
        }

        public Vector3 GetPointAtTime(float t)
        {
            float radians = Mathf.PI * 2f;
            // t times frequency counts full waves, and Offset.x shifts the phase in waves:
            // frequency 2 at t 0.25 gives theta π and a sine of 0.
            float theta = radians * (t * m_Frequency + m_Offset.x);
            float morph = Mathf.Sin(theta);
            // With start at the origin, segment (4,0,0), frequency and amplitude 1 and no offset,
            // t 0.125 gives sine 0.707 and the point (0.5,-2.83,0).
            return (m_StartPoint + t * m_ThisVector + (morph * m_Amplitude + m_Offset.y) * m_NormalVector);
        }

        public Vector3 GetForward()
        {
            return (m_ThisVector);
        }

        public float GetCurveLength()
        {
            float step = 1f / (float)SampleCount;
            float curveLength = 0f;
            Vector3 lastPoint = GetPointAtTime(0f);

            // Twenty chords are summed; the i = 0 pass adds zero because it measures the start
            // point against itself.
            for (int i = 0; i <= SampleCount; i++)
            {
                float t = step * i;
                Vector3 point = GetPointAtTime(t);
                curveLength += (point - lastPoint).magnitude;
                lastPoint = point;
            }
            return (curveLength);
        }

        public CurveType GetCurveType()
        {
            return (CurveType.Sin);
        }
    }
}
