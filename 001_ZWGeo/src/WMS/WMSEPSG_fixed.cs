using DotSpatial.Projections;

namespace WMS
{
    /// <summary>
    /// The EPSG code of a given projection, e.g. "EPSG:2180".
    /// </summary>
    public class WMSEPSG_fixed : WMSEPSG
    {
        ProjectionInfo _projection;

        public WMSEPSG_fixed(WMSVersion v, ProjectionInfo projection) : base(v)
        {
            _projection = projection;
        }

        public override string EPSG()
        {
            return _projection.AuthorityCode.ToString();
        }
    }
}
