using Agilent.CalTest.Common.BaseTypes;

namespace Agilent.CalTest.M9430xCalibration.Measurements
{
    /// <summary>
    /// Base of this module's measurements; the module scans its assembly for algorithms.
    /// </summary>
    public class M9430xCalibrationBase : TmrMeasurementModule
    {
    }
}
