namespace ZWGeoGis
{
    /// <summary>
    /// A request given whole: the server address and its query string.
    /// </summary>
    public class WFS_Request_Fixed
    {
        public WFS_Request_Fixed(string serverUrl, string query)
        {
        }
    }
}
