/*
 * TRANSPARENT request parameter, rendered as "TRANSPARENT=TRUE" or "TRANSPARENT=FALSE".
 * WMSRequest.Add can append it after the fixed parameters.
 */
namespace WMS
{
  public class WMSTransparent : WMSParam
  {
    public WMSTransparent(bool isTransparent)
    {
      _isTransparent = isTransparent;
    }

    public override string Label()
    {
      return "TRANSPARENT";
    }

    public override string Value()
    {
      if(_isTransparent)
      {
        return "TRUE";
      }

      return "FALSE";
    }

    private bool _isTransparent;
  }
}
