/*
 * Downloads one WMS map image for a rectangle of drawing extents. DownLoad stores the extents and
 * builds a WMSRequest from the selected parameters (server, version, CRS, layers, styles), plus an
 * image size and bounding box derived from those extents. It saves the response to a randomly
 * named file under MapLocalization. Responses are then checked for an XML ServiceException, by
 * PrintIfError during download and by IsValidMap afterwards; both treat a file that fails XML
 * parsing as an image. Width, Height and Request read the built request, so they are valid only
 * after DownLoad has built it.
 */
namespace ZWMS
{
    using ZWLibrary;
    using ZWCSCalculator;
    using WMS;
    using ZwSoft.ZwCAD.DatabaseServices;
    using System;
    using ZwSoft.ZwCAD.Geometry;
    using System.Xml;
    using System.Xml.Linq;
    using System.Windows.Forms;
    using ZwSoft.ZwCAD.Runtime;
    public class WMS_Map
    {
        /// <summary>
        /// Read directly by WMS_Map_cmd to validate picked points.
        /// </summary>
        public WMS_SelectedParams _wmsparams;
        private WMSRequest _wms;
        /// <summary>
        /// Set by IsValidMap when the file holds a ServiceException.
        /// </summary>
        public System.Exception Error;
        /// <summary>
        /// Cached by RasterPath on first access, giving one file name per instance.
        /// </summary>
        private string _rasterPath;
        public WMS_Map()
        {
            _wmsparams = null;
            _wms = null;
            MapLocalization = DefaultLocalization();
        }

        public string MapLocalization { get; set; }

        public WMS_Map(WMS_SelectedParams wmsparams)
        {
            _wmsparams = wmsparams;
            _wms = null;
            MapLocalization = DefaultLocalization();

        }


        public static string DefaultLocalization()
        {
            return "c:\\temp\\";
        }
        public ErrorStatus DownLoad(Extents2d extents)
        {
            // Extents is set before anything else because image() and wmsBBox() derive the size
            // and box from it.
            Extents = extents;
            if (!isInitialized())
            {
                return ErrorStatus.NotInitializedYet;
            }
            
            WMSVersion ver = version();
            WMSImage im = image();
            WMSStyles s = styles();
            _wms = new WMSRequest(_wmsparams.Server, ver, _wmsparams.CRS, im, wmsBBox(), _wmsparams.Layers, s);

            try
            {

                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    WMSPrinter.Print(WMS_Text.Get("IDS_Map_cmd_isDownloading_warning"));
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    // RasterPath is fixed on its first use, so MapLocalization must be set before
                    // this call.
                    client.DownloadFile(_wms.URI(), RasterPath);
                    Cursor.Current = Cursors.Default;
                    // Only an XML ServiceException counts as failure; the file is then deleted and
                    // FileContainsNasty returned.
                    ErrorStatus ESP = PrintIfError(RasterPath);
                    if (ESP != ErrorStatus.OK)
                    {
                        System.IO.File.Delete(RasterPath);
                        return ESP;
                    }
                }

            }
            catch (SystemException E)
            {
                // Restores the cursor, since the exception skipped the reset after DownloadFile.
                Cursor.Current = Cursors.Default;
                WMSPrinter.Print(E);
                return ErrorStatus.DownloadingError;
            }
            return ErrorStatus.OK;
        }

        private ErrorStatus PrintIfError(string path)
        {
            //check download result and print if error occurs
            try
            {
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                // DTDs are ignored and no validation is done; only element names are inspected.
                settings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
                settings.ValidationType = System.Xml.ValidationType.None;
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(path, settings))
                {
                    while (reader.Read())
                    {
                        if (reader.Name == "ServiceException")
                        {
                            XElement rawError = XNode.ReadFrom(reader) as XElement;
                            WMSPrinter.Print(new SystemException(rawError.Value).ToString());
                            WMSPrinter.Print(path);
                            reader.Close();
                            return ErrorStatus.FileContainsNasty;
                        }
                    }
                    reader.Close();
                }
            }
            catch (SystemException)
            {
                // An image file is not XML, so parsing throws; that is the expected success path.
                return ErrorStatus.OK;
            }
            return ErrorStatus.OK;
        }

        #region Map dimensions
        public double Width()
        {
            return _wms.Width();
        }

        public double Height()
        {
            return _wms.Height();
        }
        #endregion

        #region Checkers

        private bool isInitialized()
        {
            if (_wmsparams == null)
            {
                return false;
            }
            if (!_wmsparams.IsInitialized())
            {
                return false;
            }         
            return true;
        }

        public string Request
        {
            get
            {
                return _wms.ToString();
            }
        }

        public string RasterPath
        {
            get
            {
                if (string.IsNullOrEmpty(_rasterPath))
                {
                    WMSImage im = image();
                    string randomName = System.IO.Path.GetRandomFileName();
                    // MapLocalization is concatenated with no separator, so it must end with one,
                    // as the default does. The extension comes from the image format.
                    _rasterPath = MapLocalization + randomName + "." + im.Extension();
                    ensurePathExist(_rasterPath);
                }
                return _rasterPath;
            }
        }

        private void ensurePathExist(string rasterPath)
        {
            UserFile.EnsurePathExist(rasterPath);
        }

        private WMSVersion version()
        {
            return _wmsparams.ServiceVersion;
        }
        #endregion
        /// <summary>
        /// A file that parses as XML is treated as a service error: the message goes to Error and the
        /// file is deleted. A parse exception means it is not XML, which is taken as a valid image.
        /// </summary>
        internal bool IsValidMap()
        {
            try
            {
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();

                settings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
                settings.ValidationType = System.Xml.ValidationType.None;

                // Reads the same cached RasterPath that DownLoad wrote to.
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(RasterPath, settings))
                {
                    while (reader.Read())
                    {
                        if (reader.Name == "ServiceException")
                        {
                            System.Xml.Linq.XElement rawError = System.Xml.Linq.XNode.ReadFrom(reader) as System.Xml.Linq.XElement;
                            // Only the first ServiceException is kept.
                            this.Error = new System.SystemException(rawError.Value);
                            break;
                        }
                    }
                }
                // The reader is closed first, so the file can be deleted.
                System.IO.File.Delete(RasterPath);
                // Any file that parses fully, even one without a ServiceException, is deleted and
                // rejected, leaving Error as it was.
                return false;
            }
            catch (SystemException)
            {
            }
            return true;
        }

        private WMSStyles styles()
        {
            return _wmsparams.Styles;
        }

        private WMSImage image()
        {
            // Scales the extents so that their longer side maps to the configured pixel size:
            // configured 1000×1000 with extents 200×100 gives ratio 5 and an image of 1000×500.
            Vector2d size = Extents.Size();
            double ratio = scaleRatio();
            WMSImage img = _wmsparams.Image;
            img.W = Convert.ToInt32(size.X * ratio);
            img.H = Convert.ToInt32(size.Y * ratio);
            return img;
        }


        public double scaleRatio()
        {
            Vector2d size = Extents.Size();
            double W = _wmsparams.Image.W;
            double H = _wmsparams.Image.H;
            double extentsW = size.X;
            double extentsH = size.Y;
            double scale = 1.0;
            // When the sides are equal, the height branch is used. The ratio is pixels per drawing
            // unit, which insert divides by to get back to drawing size.
            if (extentsW > extentsH)
            {
                scale = W / extentsW;
            }
            else
            {
                scale = H / extentsH;
            }
            return scale;
        }

        private WMSBBox wmsBBox()
        {
            Extents2d boundingBox = this.Extents;
            WMSVersion ver = version();
            return new WMSBBox(boundingBox.MinPoint.X, boundingBox.MinPoint.Y, boundingBox.MaxPoint.X, boundingBox.MaxPoint.Y, ver);
        }
        /// <summary>
        /// Holds the last rectangle passed to DownLoad; before that it is the default value, which
        /// RasterPath and scaleRatio would use if called earlier.
        /// </summary>
        private Extents2d Extents { get; set; }
    }
}
