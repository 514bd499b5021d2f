using System;
using System.IO;
using System.Net;
using GIS.Model;
using GIS.Utils;

namespace WMS.Model
{
    /// <summary>
    /// Saves the GetCapabilities answer of a WMS server.
    /// </summary>
    public class WMSConfigProvider : IGisConfigProvider
    {
        /// <summary>
        /// A failed download goes to the log and leaves no file.
        /// </summary>
        public void Get(string serverUrl, string xmlPath, ref GisImport_Log log)
        {
            string request = serverUrl + "?SERVICE=WMS&REQUEST=GetCapabilities";
            try
            {
                Library.UserFile.EnsurePathExist(xmlPath);
                using (WebClient client = new WebClient())
                    client.DownloadFile(request, xmlPath);
            }
            catch (Exception e)
            {
                log.Print(request);
                log.Exception(e);
                if (File.Exists(xmlPath))
                    File.Delete(xmlPath);
            }
        }
    }
}
