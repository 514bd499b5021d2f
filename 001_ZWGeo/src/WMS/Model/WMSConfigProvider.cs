using System;
using GIS.Model;
using GIS.Utils;

namespace WMS.Model
{
    /// <summary>
    /// Saves the GetCapabilities answer of a WMS server.
    /// </summary>
    public class WMSConfigProvider : IGisConfigProvider
    {
        public void Get(string serverUrl, string xmlPath, ref GisImport_Log log)
        {
            throw new NotImplementedException("[wms] WMSConfigProvider.Get: capabilities download");
        }
    }
}
