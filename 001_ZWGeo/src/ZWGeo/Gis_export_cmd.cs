/*
 * Runs the Gis_Export command, which writes drawing entities to shapefiles. askForParams, an
 * override of the base hook, shows the options dialog and keeps it in dlg. evaluate then takes
 * either every entity or the dialog's selection, disposes the dialog and exports inside one
 * transaction. With SplitByLayers each layer goes to its own file; otherwise a single
 * ZWSHP_Exporter run covers everything.
 */
using GIS;
using GIS.Gis;
using GIS.Shp.Export;
using System;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.UI;
using ZWGIS;
using ZWLibrary;
using GIS.CRC;
using GIS.Utils;
using System.IO;
using GIS.Shp.Common;

namespace ZWGeo
{
    class Gis_export_cmd : ZWGeo_cmd
    {
        Gis_Export_options Options = new Gis_Export_options();
        private ZWGis_Export_dlg dlg;
        private const string commandName = "Gis_Export";
        public override string cmdname()
        {
            return commandName;
        }
        [CommandMethod(commandName)]
        static public void Run()
        {
            try
            {
                Gis_export_cmd cmd = new Gis_export_cmd();
                ErrorStatus es = cmd.Init();
                if (es != ErrorStatus.OK)
                {
                    return;
                }

                es = cmd.evaluate();
                // Only NoData and NoInput produce a warning; a failed Init or any other status
                // ends silently.
                if (es == ErrorStatus.NoData)
                {
                    ZWPrinter.Print(ZWGis_Text.Get("IDS_GisData_NoData_Warning"));
                    return;
                }
                if (es == ErrorStatus.NoInput)
                {
                    ZWPrinter.Print(ZWGis_Text.Get("IDS_Export_NoEntitiesSelected_Warning"));
                    return;
                }

            }
            catch (System.Exception err)
            {
                ZWPrinter.Print(err);
            }
        }

        protected ErrorStatus evaluate()
        {
            ObjectIdCollection ids = SelectEntities();
            // The dialog is disposed only after its selection has been read, so dlg must already
            // have been set by askForParams.
            dlg.Dispose();
            // No selection counts as success, with nothing exported.
            if (ids == null) return ErrorStatus.OK;

            ErrorStatus result = ErrorStatus.OK;
            using (Transaction tr = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
            {
                if (Options.SplitByLayers)
                {
                    // Each pass takes the layer of the first remaining entity, exports every
                    // entity on that layer and removes them from ids. The loop therefore runs once
                    // per distinct layer, as long as the filtered set holds ids[0].
                    while (ids.Count > 0)
                    {
                        string layername = (tr.GetObject(ids[0], OpenMode.ForRead) as ZwSoft.ZwCAD.DatabaseServices.Entity).Layer;

                        ObjectIdCollection idsByLayer = new Entities(ids).FilterByLayer(layername, tr);

                        Gis_Export_options options = new Gis_Export_options(Options);
                        // The layer name is appended to the chosen file name: a path out\roads.shp
                        // and layer Water give out\roads_Water.shp.
                        options.Path = Path.GetDirectoryName(Options.Path)+@"\"+ Path.GetFileNameWithoutExtension(Options.Path)+"_"+layername+".shp";

                        ErrorStatus es = new ZWSHP_Exporter(idsByLayer, options, tr).Run();
                        if (es != ErrorStatus.OK)
                        {
                            // A failed layer is printed and the loop goes on; result stays OK in
                            // this branch.
                            ZWPrinter.Print(es);
                        }
                        ids.Remove(idsByLayer);
                    }
                }
                else
                {
                    result = new ZWSHP_Exporter(ids, Options, tr).Run();
                }
                
                tr.Commit();
            }
            return result;
        }

        protected override ErrorStatus askForParams()
        {
            // Selected is set as the mode before the dialog opens, so the dialog starts from it.
            Options.Mode = Gis_Export_options.SelectionMode.Selected;

            System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(Properties.Resource.Export.GetHicon()); 
            
            var prjs = NamedProjections.Read(ZWGeoApp.NamedProjectionsPath);
            
            dlg = new Shp_Export_dlg(Options, prjs, icon);

            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                dlg.Dispose();
                return ErrorStatus.Cancel;
            }
            // The dialog's options are adopted only on OK; on cancel the dialog is disposed just
            // above.
            Options = dlg.Options;
            return ErrorStatus.OK;
        }

        private ObjectIdCollection SelectEntities()
        {
            if (Options.Mode == GIS.Gis_Export_options.SelectionMode.All)
            {
                return SSGet.All();
            }
            return dlg.Selected;
        }
    }
}
