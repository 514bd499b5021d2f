/*
 * Runs the WFS_Import command, which opens the WFS import form once base initialization succeeds.
 * Each run builds the server list from configuration files, reads named projections, creates a
 * drawer from the static drawerType and opens a text-file log. It also passes the form state kept
 * from the previous run, and stores the form's state back after it closes.
 */
using GIS;
using GIS.CRC;
using GIS.Gis;
using GIS.Utils;
using System;
using ZwSoft.ZwCAD.Runtime;
using ZW_CRS;
using ZWGIS;
using ZWGIS.WFS;
using ZWLibrary;

namespace ZWGeo
{
    class Import_cmd : Gis_cmd
    {
        const string commandName = "WFS_Import";

        private GisServers servers
        {
            get
            {
                //use config file
                String path = ZWGeoApp.Path()+ "Configuration\\WFSServers.cfg";
                String cfg = ZWGeoApp.Path() + "Configuration\\Configurations.cfg";
                // A new server list is built on every access, from WFSServers.cfg and
                // Configurations.cfg in the Configuration folder under the application path.
                return new WFS.WFSServers(path, cfg,ZWGeoApp.Path() + "Configuration\\",ProjectionsProvider);
            }
        }

        public override string cmdname()
        {
            return commandName;
        }

        [CommandMethod(commandName)]
        static public void GML_Import()
        {
            Import_cmd cmd = new Import_cmd();
            if (cmd.initialize() != ErrorStatus.OK)
            {
                return;
            }
            cmd.evaluate();
        }
        /// <summary>
        /// Must be set before the command runs to a type that implements IWFSDrawer and has a
        /// public parameterless constructor, since evaluate creates it with
        /// Activator.CreateInstance.
        /// </summary>
        static public Type drawerType;
        public static bool isPremium;
        void evaluate()
        {
            IWFSDrawer drawer = (IWFSDrawer)Activator.CreateInstance(drawerType);
            ZWWFS_Import_Form frm = new ZWWFS_Import_Form(new ZWGIS.ZWGis_Text(),
                servers, NamedProjections.Read(ZWGeoApp.NamedProjectionsPath), ActiveCRS.CRS, new GisImport_Log(newLog(),commandName),mem,ZWGeoApp.AppData + "\\Maps\\",drawer,isPremium);
            frm.ShowDialog();
            mem = frm.State;
            frm.Dispose();
            return;
                      
        }

        /// <summary>
        /// Static, so the form state survives between runs in one session; it is null on the first
        /// run.
        /// </summary>
        static GIS.Dialog.Gis_Import_dlg_state mem;

        string logPath
        {
            get
            {
                return ZWGeoApp.AppData + "\\WFSImport.log";
            }
        }
        static IProjectionParser _projectionParser;
        private IProjectionParser ProjectionsProvider
        {
            get
            {
                // Built once and shared by every instance; it holds one parser that reads ESRI WKT
                // definitions from the Projections folder in AppData.
                if (_projectionParser == null)
                    _projectionParser = new MultiFormatProjectionProvider()
                    {
                        Parsers =
                            {
                                new ProjectionByESRI_wkt(ZWGeoApp.AppData + "\\Projections/")
                            }
                    };
                return _projectionParser;
            }
        }


        Library.Logger newLog()
        {
            return new Library.Logger_TxtFile(logPath);
        }
    }
}
