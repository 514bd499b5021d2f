/*
 * Base for image formats. Value is the bare extension, used in lists and lookups. ToString gives
 * the request part, for example "FORMAT=image/png&WIDTH=256&HEIGHT=256".
 */
namespace WMS
{
  public abstract class WMSImage : WMSParam
  {
    public int W;
    public int H;

    /// <summary>
    /// The default size is 0x0, which WMS_SelectedParams.Validate rejects until W and H are set.
    /// </summary>
    public WMSImage()
    {
      W = 0;
      H = 0;
    }

    public WMSImage(int w, int h)
    {
      W = w;
      H = h;
    }

    public override string ToString()
    {
      return Label() + "=image/" + Extension() + "&WIDTH=" + W.ToString() + "&HEIGHT=" + H.ToString();
    }

    public abstract string Extension();

    public override string Label()
    {
      return "FORMAT";
    }

    public override string Value()
    {
      return Extension();
    }
  }
}
