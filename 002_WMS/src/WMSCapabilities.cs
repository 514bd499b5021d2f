/*
 * Holds what a capabilities document yields: size limits, version, layers, coordinate systems,
 * image formats, server and title. The three collections start empty; Width, Height, Version,
 * Server and Title stay null until set.
 */
namespace WMS
{
  public class WMSCapabilities
  {
    public WMSCapabilities()
    {
      CRS = new WMSCRSs();
      ImagesFormats = new WMSImages();
      Layers = new WMSLayers();
    }
    public WMSParam Width { get; internal set; }
    public WMSParam Height { get; internal set; }
    public WMSVersion Version { get; set; }
    public WMSLayers Layers { get; }
    public WMSCRSs CRS { get; set; }
    public WMSImages ImagesFormats { get; internal set; }
    public WMSServer Server { get; set; }
    public string Title { get; internal set; }
  }
}
