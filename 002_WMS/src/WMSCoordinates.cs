/*
 * Base of coordinate systems. Value joins the subclass Tag and code, for example "EPSG:" and
 * "4326". Label is CRS for version 1.3.0 and SRS for any other version, including null.
 */
namespace WMS
{
  public abstract class WMSCoordinates : WMSParam
  {
    public WMSCoordinates(WMSVersion v)
    {
      _v = v;
    }

    public abstract string Tag();

    public override string Label()
    {
      if (_v is WMS_Ver1_3_0)
      {
        return "CRS";
      }

      return "SRS";
    }

    public override string Value()
    {
      return Tag() + ver();
    }

    protected abstract string ver();

    private WMSVersion _v;
  }
}
