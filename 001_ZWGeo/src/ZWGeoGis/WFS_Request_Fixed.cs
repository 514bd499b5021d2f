namespace ZWGeoGis
{
    /// <summary>
    /// A request given whole: the server address and its query string.
    /// </summary>
    public class WFS_Request_Fixed
    {
        string _serverUrl;
        string _query;

        public WFS_Request_Fixed(string serverUrl, string query)
        {
            _serverUrl = serverUrl;
            _query = query;
        }

        public override string ToString()
        {
            return _serverUrl + _query;
        }
    }
}
