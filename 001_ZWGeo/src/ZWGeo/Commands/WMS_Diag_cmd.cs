/*
 * Runs a fixed sequence of installation, license, projection and WMS/WFS connectivity checks.
 * Short results go to the command line through Print, and long listings go to a text log in the
 * application folder. Static fields set up the logger, the shared server list and the importer
 * once per class load. Run deletes any earlier log before the checks write to it, and finally asks
 * whether to open the log.
 */
using GIS;
using GIS.Utils;
using Library;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WMS;
using ZW_Maps;
using ZWGeoGis;
using ZWLibrary;

namespace ZWGeo.Commands
{
    public class WMS_Diag_cmd
    {
        /// <summary>
        /// Static fields initialise in declaration order, so the application path must come before
        /// the log path that uses it.
        /// </summary>
        private static string _appPath = ZWGeoApp.Path();

        static string logFilePath = _appPath + @"WMS_Diag_cmd.log";
        private static Logger _log = new Logger_TxtFile(logFilePath);

        /// <summary>
        /// Uses the same server list object as WMS_Import_cmd.
        /// </summary>
        private static GisServers servers = WMS_Import_cmd.servers;
        private static GisImport_Log log = new GisImport_Log(_log, nameof(WMS_Diag_cmd));

        /// <summary>
        /// One shared importer. CanImportWMSMap sets a new Request on it before evaluating.
        /// </summary>
        static WMS_Importer importer = new WMS_Importer(new List<int>(2048), log);

        [ZwSoft.ZwCAD.Runtime.CommandMethod("WMS_Diag")]
        public static void WMS_Diag()
        {
            var cmd = new WMS_Diag_cmd();
            cmd.Run();
        }

        /// <summary>
        /// Initialize must run first so the log starts empty. CanPrintToLogFile then checks that a
        /// write actually created the file.
        /// </summary>
        private void Run()
        {
            Initialize();
            CanPrintToLogFile();
            WasInstalledCompletely();
            LicenseState();
            ProjectionHasBeenFixed();
            CanLoadServers();
            CanReadProjections();
            ImageSizes();
            CanImportWMSCapabilities();
            CanImportWMSMap();
            CanInsertWMSMap();
            ListDownloadedMaps();
            AskIfShowLogFile();
        }

        private void Initialize()
        {
            if (File.Exists(logFilePath))
            {
                File.Delete(logFilePath);
            }
        }

        private void AskIfShowLogFile()
        {
            // Accepts only the Tak or Nie keywords, and an empty answer is not allowed. Only an OK
            // result with "Tak" opens the log.
            var pko = new ZwSoft.ZwCAD.EditorInput.PromptKeywordOptions("Czy wyświetlić szczegółowe informacje? [Tak/Nie]: ", "Tak Nie");
            pko.AllowNone = false;
            var pr = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.GetKeywords(pko);
            if (pr.Status == ZwSoft.ZwCAD.EditorInput.PromptStatus.OK && pr.StringResult == "Tak")
            {
                DisplayDetails();
            }
        }

        private void DisplayDetails()
        {
            // Opens the log with the application Windows associates with its extension.
            System.Diagnostics.Process.Start(logFilePath);
        }

        private void WasInstalledCompletely()
        {
            MainDirContainFiles();
            AppdataDirExist();
            MapsLocalizationIsReadable();
            CheckIfFileExist(ZWGeoApp.NamedProjectionsPath);
            CheckIfFileExist(ZWGeoApp.Path() + "Configuration\\WMSServers.cfg");
        }

        private void MainDirContainFiles()
        {
            Print(_appPath);
            // Lists files recursively, skipping any name ending in "dwg" or "pat". The test has no
            // dot, so any name ending in those letters is skipped.
            List<string> files = Directory.EnumerateFiles(_appPath, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith("dwg") && !f.EndsWith("pat")).ToList();
            Log("Main dir files:", files);
        }

        private void Log(string label, List<string> content)
        {
            _log.Print(label);
            content.ForEach(s => _log.Print(s));
        }

        private void Log(string label, List<int> content)
        {
            _log.Print(label);
            content.ForEach(s => _log.Print(s.ToString()));
        }

        private void Print(string message)
        {
            ZWPrinter.Print(System.Environment.NewLine);
            ZWPrinter.Print(message);
        }

        private void PrintMissing(string path)
        {
            Print(path + " - is missing");
        }

        private void PrintFileExist(string path)
        {
            Print(path + " - exist");
        }

        void CanPrintToLogFile()
        {
            _log.Print("Test CanPrintToLogFile");
            CheckIfFileExist(logFilePath);
        }

        private void AppdataDirExist()
        {
            CheckIfDirectoryExist(nameof(AppdataDirExist), ZWGeoApp.AppData);
        }

        void CheckIfFileExist(string path)
        {
            if (File.Exists(path))
            {
                PrintFileExist(path);
            }
            else
            {
                PrintMissing(path);
            }
        }

        /// <summary>
        /// Uses the same "exist" / "is missing" wording as the file check.
        /// </summary>
        private void CheckIfDirectoryExist(string label, string path)
        {
            if (Directory.Exists(path))
            {
                PrintFileExist(path);
            }
            else
            {
                PrintMissing(path);
            }
        }

        void ProjectionHasBeenFixed()
        {
            // A null CRS means no projection has been fixed.
            var CRS = ZW_CRS.ActiveCRS.CRS;
            if (CRS == null)
            {
                Print("Projection has not been fixed.");
            }
            else
            {
                Print($"Projection has been fixed: {CRS.AuthorityCode}");
            }
        }

        private void CanReadProjections()
        {
            var projections = GIS.CRC.NamedProjections.Read(ZWGeoApp.NamedProjectionsPath);
            Print($"Number of known projections: {projections.Count}");
            Log("Projections:", projections.Names);
        }

        private void ImageSizes()
        {
            var sizes = new ZWGIS.WMS.WMS_ImagesSizesRepo().Sizes();
            Print($"Number of avaliable image sizes: {sizes.Count}");
            Log("Images", sizes);
        }

        void CanLoadServers()
        {
            Print($"Servers list localization:" + servers.Path);
            Log("Avaliable servers:", servers.ServersNames);
        }

        void LicenseState()
        {
            Print("License state:");
            var lic = ZWGeo_Module.lic;

            if (lic.IsActive())
            {
                // Printed only for an active license. The license text below is printed in both
                // cases.
                Print("is Active:");
            }

            Print(lic.ToString());
        }

        void CanImportWMSCapabilities()
        {
            GIS.Model.IGisConfigProvider repo = new WMS.Model.WMSConfigProvider();

            string server_url = "https://integracja01.gugik.gov.pl/cgi-bin/KrajowaIntegracjaEwidencjiGruntow";
            string xmlPath = _appPath + @"WMS_Diag\WMS_Diag.xml";

            // Fetches capabilities for the fixed server URL into the diagnostics XML path. The
            // file check that follows reports whether the file was written.
            repo.Get(server_url, xmlPath, ref log);

            Library.UserFile.EnsurePathExist(xmlPath);
            CheckIfFileExist(xmlPath);
        }

        void CanImportWMSMap()
        {
            string url = "https://mapy.geoportal.gov.pl/wss/service/PZGIK/PRG/WFS/AdministrativeBoundaries";
            // Asks for the first 1000 municipal-boundary features in a fixed box in EPSG:2180.
            importer.Request = new WFS_Request_Fixed(url, "?SERVICE=WFS&REQUEST=GetFeature&VERSION=2.0.0&TYPENAMES=A03_Granice_gmin&TYPENAME=A03_Granice_gmin&STARTINDEX=0&COUNT=1000&SRSNAME=urn:ogc:def:crs:EPSG::2180&BBOX=266910.61,529581.21,271714.23,535134.72,urn:ogc:def:crs:EPSG::2180");
            importer.Evaluate();
        }

        void CanInsertWMSMap()
        {

        }

        string MapsPath
        {
            get
            {
                // The maps folder under AppData. It is used both for the readability check and for
                // the download listing.
                return ZWGeoApp.AppData + @"\Maps\";
            }
        }

        void ListDownloadedMaps()
        {
            // A missing folder prints nothing here, because MapsLocalizationIsReadable has already
            // reported it.
            if (!Directory.Exists(MapsPath))
            {
                return;
            }

            // Only the top level is listed. Files in subfolders are not counted.
            var files = Directory.EnumerateFiles(MapsPath, "*", SearchOption.TopDirectoryOnly).ToList();

            Print("Already downloaded map files count:" + files.Count);
            Log("Already downloaded map files:", files);
        }

        void MapsLocalizationIsReadable()
        {
            CheckIfDirectoryExist("Maps localization: ", MapsPath);
        }
    }
}
