/*
 * WMS import command whose work happens entirely inside Init. Once the base checks pass, Init
 * shows the modal import form, fed with the server configuration, the maps folder, the named
 * projections, the active CRS, the allowed image sizes and the last saved dialog state. Evaluate
 * and finalize are empty, so the command ends when the form closes.
 */
using GIS;
using GIS.Dialog;
using GIS.Model;
using Library;
using System.Collections.Generic;
using WMS;
using ZwSoft.ZwCAD.Runtime;
using ZWGeo;
using ZWGIS.WMS;
using ZWMS;
using ZW_CRS;

namespace ZWGeo
{
    public class WMS_Import_cmd : ZWGeo_cmd
    {
        private const string commandName = "WMS_Import";
        public override string cmdname() { return commandName; }
        [CommandMethod(commandName)]
        public static void Import()
        {
            var cmd = new WMS_Import_cmd();
            var status = cmd.Init();
            if (status != ErrorStatus.OK)
            {
                return;
            }

            cmd.evaluate();
            cmd.finalize();
        }
        /// <summary>
        /// Builds a new server list from the configuration files on every access.
        /// </summary>
        public static GisServers servers
        {
            get
            {
                return new WMSServers(
                    ZWGeoApp.Path() + @"Configuration\WMSServers.cfg",
                    ZWGeoApp.Path() + @"Configuration\Configurations.cfg",
                    ZWGeoApp.Path() + @"Configuration\");
            }
        }
        private string mapsPath => ZWGeoApp.AppData + @"\Maps\";
        private List<int> sizes => new WMS_ImagesSizesRepo().Sizes();
        public override ErrorStatus Init()
        {
            var st = base.Init();
            if (st != ErrorStatus.OK)
            {
                return st;
            }
            var ps = GIS.CRC.NamedProjections.Read(ZWGeoApp.NamedProjectionsPath);
            var wf = new ZWWMS_Import_Form(new WMS.WMS_Text(), servers, mapsPath, ps, ZW_CRS.ActiveCRS.CRS, sizes, ZWMS_Module.Log, mem);
            wf.ShowDialog();
            // Keeping the form's state in a static field lets the next run reopen with the
            // previous choices; the field starts as null.
            mem = wf.State;
            wf.Dispose();
            return ErrorStatus.OK;
        }
        static Gis_Import_dlg_state mem = null;
        void evaluate()
        {
        }
        void finalize()
        {
        }
    }
}
