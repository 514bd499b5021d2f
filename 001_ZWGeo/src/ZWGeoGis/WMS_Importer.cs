using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using GIS.Utils;

namespace ZWGeoGis
{
    /// <summary>
    /// Downloads the answer to Request and reports it in the log: its size, or the server's
    /// exception report, or the failure.
    /// </summary>
    public class WMS_Importer
    {
        GisImport_Log _log;

        public WMS_Importer(List<int> imageSizes, GisImport_Log log)
        {
            _log = log;
        }

        public WFS_Request_Fixed Request { get; set; }

        public void Evaluate()
        {
            string file = Path.GetTempFileName();
            _log.Print(Request.ToString());
            try
            {
                using (WebClient client = new WebClient())
                    client.DownloadFile(Request.ToString(), file);
                string error = exceptionText(file);
                if (error == null)
                    _log.Print(string.Format(ZWMS.WMS_Text.Get("IDS_WMSImport_Downloaded"), new FileInfo(file).Length));
                else
                    _log.Exception(new SystemException(error));
            }
            catch (Exception e)
            {
                _log.Exception(e);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The text of a WMS ServiceException or an OWS ExceptionText in the answer; null when it
        /// holds none or is no XML (an image).
        /// </summary>
        static string exceptionText(string file)
        {
            try
            {
                XElement e = XDocument.Load(file).Descendants().FirstOrDefault(d => d.Name.LocalName == "ServiceException" || d.Name.LocalName == "ExceptionText");
                return e == null ? null : e.Value;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }
    }
}
