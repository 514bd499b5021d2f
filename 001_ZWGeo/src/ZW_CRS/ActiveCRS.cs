using DotSpatial.Projections;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWCSCalculator;
using ZWLibrary;

namespace ZW_CRS
{
    /// <summary>
    /// The projection of the active drawing, kept as its EPSG code in XData on model space; null
    /// when none has been chosen.
    /// </summary>
    public static class ActiveCRS
    {
        static string _LABEL = "ZW_CRS";

        public static ProjectionInfo CRS
        {
            get
            {
                ResultBuffer rb = XData.Get(ZWCSActiveSystem.ID, _LABEL);
                if (rb == null)
                {
                    return null;
                }
                ResultBufferEnumerator rbenum = rb.GetEnumerator();
                rbenum.MoveNext(); //over application name
                if (!rbenum.MoveNext())
                {
                    return null;
                }
                return ProjectionInfo.FromEpsgCode(int.Parse(rbenum.Current.Value.ToString()));
            }
            set
            {
                ResultBuffer rb = new ResultBuffer();
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, _LABEL));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, value.AuthorityCode.ToString()));
                XData.Save(ZWCSActiveSystem.ID, rb, _LABEL);
            }
        }
    }
}
