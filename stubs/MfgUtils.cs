// Stand-in for the manufacturing tools library's limit check.
namespace Agilent.Apa.MfgTools.MfgUtils
{
    public static class MiscUtils
    {
        /// <summary>
        /// True when lower &lt;= value &lt;= upper.
        /// </summary>
        public static bool CheckLimits(double value, double lower, double upper)
        {
            return lower <= value && value <= upper;
        }
    }
}
