/*
 * Base for coordinate systems tagged "CRS:", giving values such as "CRS:84".
 */
namespace WMS
{
    public abstract class WMSCRS : WMSCoordinates
    {
        public WMSCRS(WMSVersion v) : base(v)
        {
        }

        public override string Tag()
        {
            return "CRS:";
        }
    }
}
