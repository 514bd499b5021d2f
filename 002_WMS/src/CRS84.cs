/*
 * Coordinate system tagged "CRS:" whose value is "CRS:84".
 */
namespace WMS
{
    class CRS84 : WMSCRS
    {
        public CRS84(WMSVersion v) : base(v)
        {
        }
        protected override string ver()
        {
            return "84";
        }
    }
}
