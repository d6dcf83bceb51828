/*
 * The three curve kinds that ICurve.GetCurveType can report.
 */
namespace SimpleMath
{
    public enum CurveType
    {
        Sin,
        SpiralIn,
        SpiralOut
    }
}
