/*
 * Starts and stops the ZWGeo plug-in as ZwCAD loads and unloads it. Initialize checks the license
 * first. If the license is inactive, it shows a message and stops, so no module, panel, reactor or
 * help is set up. Otherwise it sets up maps, WMS, the panel, document reactors, QUATEZO, GIS,
 * point attribute sync and help, in that order. Errors in two of these groups are logged and do
 * not stop the rest. Terminate saves whether the panel was closed and shuts down WMS.
 */
using System;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.ApplicationServices.Core;
using ZwSoft.ZwCAD.ApplicationServices;
using System.Windows.Forms;
using Library;
using System.Resources;
using BDOT500;
using License;
using UserPC;
using ZWMS;
using QUATEZO;
using GIS.Utils;
using ZwSoft.ZwCAD.GraphicsInterface;
using ZWLibrary;
using ZWGeo.ZWGis.WFS;
using Exception = System.Exception;

namespace ZWGeo
{
    public class ZWGeo_Module : IExtensionApplication
    {
        static IZWLogger debuglogger = new ZWGIS.Gis_Debug_Logger();
        static GisImport_Log _log;
        /// <summary>
        /// One license object created with the class, shared by Initialize and by other modules
        /// through this field.
        /// </summary>
        public static readonly ZWGeo_License lic = new ZWGeo_License();


        /// <summary>
        /// Initialize ZWGeo. Will be called automatically. Never call this manually.
        /// </summary>
        public void Initialize()
        {

            debuglogger.Print("ZWGeo_Module Initialize");

            _log = new GisImport_Log(new ZWLibrary.Logger_Command(), "");


            if (lic.IsActive() == false)
            {
                ZWPrinter.Print("ZWGeo License is not active");
                MessageBox.Show(QUATEZO.QUATEZO_Txt.Get("IDS_QUATEZO_LicenseExpired"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (lic.GetState() is ExpiringState)
            {

                // An expiring license only prints a notice and initialisation goes on.
                ZWPrinter.Print(QUATEZO.QUATEZO_Txt.Get("IDS_QUATEZO_LicenseExpiring"));

            }



            ZWGeo_Txt txt = new ZWGeo_Txt();

            string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\";

            ZW_Maps.PlugInApplication.SetAppPath(path + "ZWMaps\\");
            ZW_Maps.PlugInApplication.SetLicense(lic);
            ZWMS_Module.Initialize(txt, _log);
            // Errors in the panel or QUATEZO start are logged, so GIS and attribute sync still
            // initialise.
            try
            {
                AddPanel();
                InitDrawingNewOrOpenReactors();

                if (QUATEZO_Module_mem.IsDisabled == false)
                    QUATEZO_Start.Run();
            }
            catch (SystemException ex)
            {
                _log.Exception(ex);
                ZWPrinter.Print(ex);
            }
            ZWGIS.Gis_Module.OnInitialize();
            
            try {
                ZWGeo_PointAttributesSync.Initialize();
            }catch (Exception ex) {
                _log.Exception(ex);
                ZWPrinter.Print(ex);
            }


            ZW_Maps.PlugInApplication.SetHelp(new HelpFactory(path + "Help.chm", path + "help.cfg"));

            Import_cmd.drawerType = typeof(ZWGeo.ZWGis.WFS.AdvancedWFSDrawer);
            Import_cmd.isPremium = true;

        }




        /// <summary>
        /// Reads the saved "panel closed" flag first, so ZWGeo_Panel.Initialize can skip creating a
        /// palette the user closed before.
        /// </summary>
        void AddPanel()
        {
            ZWGeo_Panel_mem.Initialize();
            ZWGeo_Panel.Initialize();

        }

        void InitDrawingNewOrOpenReactors()
        {
            DocumentCollection dm = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager;

              dm.DocumentCreated += new DocumentCollectionEventHandler(OnDocumentCreated);
     
              dm.DocumentActivated += new DocumentCollectionEventHandler(OnDocumentActivates);
        }


        /// <summary>
        /// Each new drawing gets a QUATEZO_DWG wired to the shared QUATEZO mediator.
        /// </summary>
        void OnDocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            // With QUATEZO disabled, new drawings get no QUATEZO layer handling.
            if (QUATEZO_Module_mem.IsDisabled == true)
                return;

            QUATEZO_DWG dwg = new QUATEZO_DWG();
            dwg.Mediator = QUATEZO_Module.mediator;
        }

        void OnDocumentActivates(object sender, DocumentCollectionEventArgs e)

        {
            ZWMS_Module.DocumentActivated();
        }




        public void Terminate()
        {
            ZWGeo_Panel_mem.Terminate();
            ZWMS_Module.Terminate();
            
        }
    }
}
