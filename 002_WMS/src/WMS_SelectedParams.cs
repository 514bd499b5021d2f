/*
 * Collects the user's choices for a map request. ServiceVersion and Server read through
 * Capabilities, so Capabilities must be set before either is used.
 */
namespace WMS
{
  public class WMS_SelectedParams
  {
    public WMSLayers Layers { get; set; }

    public WMSVersion ServiceVersion { get { return Capabilities.Version; } }

    public WMSStyles Styles { get; set; }

    public WMSImage Image { get; set; }

    public WMSCapabilities Capabilities { get; set; }

    public WMSServer Server { get { return Capabilities.Server; } }

    public WMSCoordinates CRS { get; set; }

    /// <summary>
    /// The area the map may be taken from; null when it is not limited.
    /// </summary>
    public BBox Range { get; set; }

    public bool Contains(System.Windows.Point p)
    {
      // The bounds are inclusive: with range (0,0)-(10,10), the point (10,5) is inside.
      return Range == null || (p.X >= Range.MinPoint.X && p.X <= Range.MaxPoint.X && p.Y >= Range.MinPoint.Y && p.Y <= Range.MaxPoint.Y);
    }

    /// <summary>
    /// May return null, which means the area is not limited.
    /// </summary>
    public BBox Size()
    {
      return Range;
    }

    /// <summary>
    /// True only with an image of at least 1x1, at least one layer and a non-empty server address.
    /// It reaches Server only after the image and layer checks pass. CRS, Styles and Range are not
    /// checked.
    /// </summary>
    public bool Validate()
    {
      if (Image == null)
      {
        return false;
      }

      if(Image.H < 1)
      {
        return false;
      }

      if(Image.W < 1)
      {
        return false;
      }

      if(Layers == null)
      {
        return false;
      }

      if(Layers.Count < 1)
      {
        return false;
      }

      if(string.IsNullOrEmpty(Server.ToString()))
      {
        return false;
      }

      return true;
    }

    public bool IsInitialized()
    {
      return Validate();
    }
  }
}
