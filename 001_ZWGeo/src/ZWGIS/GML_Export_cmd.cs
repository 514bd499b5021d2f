/*
 * Runs the GML_Export command. The user selects entities and chooses an output file, and
 * GML_Exporter writes them inside one transaction. initialize runs the Gis_cmd setup, gathers the
 * selection, and asks for the path with a save dialog; only then does it start the transaction.
 * SetItems keeps the selection set's object ids. evaluate gives the exporter the path, the items
 * and the transaction, and asks for confirmation when some items are not valid. finalize commits.
 */
using System;
using ZWGeo;
using ZWGIS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using System.Windows.Forms;
using System.IO;
using GIS.Model;
using GIS;

namespace ZWGIS
{
    namespace GML
    {
        class GML_Export_cmd : Gis_cmd
        {
            public String Path { get; private set; }

            public override String cmdname() { return commandName; }
            private const String commandName = "GML_Export";

            GML_Exporter exporter;

            [ZwSoft.ZwCAD.Runtime.CommandMethod("GML_Export")]
            public static void GML_Export()
            {
                GML_Export_cmd cmd = new GML_Export_cmd();
                // A failed initialize returns before the transaction is started, so there is
                // nothing to commit.
                if (cmd.initialize() != ErrorStatus.OK)
                {
                    return;
                }
                // finalize commits even when the user cancels the invalid-entities prompt, because
                // evaluate returns no status.
                cmd.evaluate();
                cmd.finalize();
            }

            private GML_Export_cmd()
            : base()
            {
                exporter = new GML_Exporter();
            }

            protected override void SetItems(SelectionSet ss) { _selected = new ObjectIdCollection(ss.GetObjectIds()); }

            private ObjectIdCollection _selected;
            
            protected override ErrorStatus initialize()
            {
                ErrorStatus status; 
                status = base.initialize();
                if (status != ErrorStatus.OK)
                {
                    return status;
                }
                status = askForItems(ZWGis_Text.Get("IDS_GML_Export_PromptForItems"));
                if (status != ErrorStatus.OK)
                {
                    return status;
                }
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.AddExtension = true;
                dlg.Title = ZWGis_Text.Get("IDS_GML_Export_SaveHeader");
                dlg.Filter = ZWGis_Text.Get("IDS_GML_Export_SaveFilter");
                dlg.DefaultExt = ".xml";
                // Cancelling the file dialog ends the command before the transaction starts.
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return ErrorStatus.UserBreak;
                }
                Path = dlg.FileName;

                startTransaction();

                return ErrorStatus.OK;
            }

            private void evaluate()
            {
                exporter.Path = Path;
                exporter.Items = _selected;
                exporter.tr = tr;
                // Cancel skips the export. OK goes on to Evaluate with the same items.
                if (!exporter.AllItemsAreValid())
                {
                    if (MessageBox.Show(ZWGis_Text.Get("IDS_GML_Export_ContainsInvalidEntities"), "GML", 
                        MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                exporter.Evaluate();
            }

            private void finalize()
            {
                tr.Commit();
            }
        }
    }
}
