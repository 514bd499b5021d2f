/*
 * Base of protocol versions: each renders as "VERSION=" followed by the subclass value.
 */
namespace WMS
{
  public abstract class WMSVersion : WMSParam
  {
    public override string Label()
    {
      return "VERSION";
    }
  }
}
