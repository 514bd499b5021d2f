namespace WMS
{
  /// <summary>
  /// The user's choices, taken together with the capabilities they came from.
  /// </summary>
  public class WMS_SelectedParams
  {
    public WMSLayers Layers { get; set; }

    /// <summary>
    /// Throws if Capabilities is null.
    /// </summary>
    public WMSVersion ServiceVersion { get { return Capabilities.Version; } }

    public WMSStyles Styles { get; set; }

    public WMSImage Image { get; set; }

    public WMSCapabilities Capabilities { get; set; }

    public WMSServer Server { get { return Capabilities.Server; } }

    /// <summary>
    /// Needs an image of at least 1×1 pixels and one or more layers. Throws on the Server check if
    /// Capabilities or its Server is null. Styles are not checked.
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
