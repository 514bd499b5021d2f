/*
 * EPSG coordinate system whose Value() is "EPSG:4326"; its label follows the given version.
 */
namespace WMS
{
    public class WGS84 : WMSEPSG
    {
        public WGS84(WMSVersion v) : base(v)
        {
            
        }

        public override string EPSG()
        {
            return "4326";
        }
    }
}
