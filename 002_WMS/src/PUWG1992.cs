/*
 * EPSG coordinate system whose Value() is "EPSG:2180"; its label follows the given version.
 */
namespace WMS
{
    public class PUWG1992 : WMSEPSG
    {
        public PUWG1992(WMSVersion v) : base(v)
        {
        }
        
        public override string EPSG()
        {
            return "2180";
        }
    }
}
