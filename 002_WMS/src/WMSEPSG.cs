/*
 * Coordinate systems tagged "EPSG:". Subclasses supply only the code through EPSG(), which ver()
 * passes on.
 */
namespace WMS
{
  public abstract class WMSEPSG : WMSCoordinates
  {
    public WMSEPSG(WMSVersion v) : base(v)
    {
    }

    public override string Tag()
    {
      return "EPSG:";
    }

    public abstract string EPSG();
    protected override string ver() { return EPSG(); }

  }
}
