/*
 * Runs the ZWGis_Table command, which draws a table of attribute values for selected shape
 * entities and lets the user place it. initialize selects the entities, starts a transaction, and
 * asks whether to include all attribute columns or a chosen subset. AllColumns and Header read the
 * entities through that transaction, so it must be open before either is used. evaluate builds and
 * draws the table, adds it to the drawing and hands it to a jig. It redraws at the jig's scale for
 * as long as the jig returns false. Once the transaction has started, each failure disposes it,
 * and it is committed only after the jig finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GIS;
using Library;
using Library.UserInput;
using Microsoft.Win32;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZWGeo;
using ZWGIS;
using ZWLibrary;
using ZWLibrary.UserInput;

namespace ZWGIS
{
    class Shp_TableReport_cmd : Gis_cmd
    {
        private const String commandName = "ZWGis_Table";
        public override String cmdname() { return commandName;}


        /// <summary>
        /// Holds the table from the latest drawing pass. A rejected table is erased before the next
        /// pass replaces it.
        /// </summary>
        private Table _table = null;
        /// <summary>
        /// Holds either every name from AllColumns or the user's chosen subset, as set by
        /// askForColumnsToInsert.
        /// </summary>
        private List<String> SelectedColumns ;

        [ZwSoft.ZwCAD.Runtime.CommandMethodAttribute("ZWGis_Table",
            ZwSoft.ZwCAD.Runtime.CommandFlags.Modal |
            ZwSoft.ZwCAD.Runtime.CommandFlags.UsePickSet)]
        static public void Run()
        {
            Shp_TableReport_cmd cmd = new Shp_TableReport_cmd();

            if (cmd.initialize() != ErrorStatus.OK)
            {
                return;
            }
            if (cmd.evaluate() != ErrorStatus.OK)
            {
                return;
            }
            cmd.finalize();
        }

        protected override ErrorStatus initialize()
        {
            ErrorStatus status;
            status = base.initialize();
            if (status != ErrorStatus.OK)
            {
                return status;
            }
            status = askForItems(_texts.get("IDS_Table_SelEntities_Prompt"));
            if (status != ErrorStatus.OK)
            {
                return status;
            }
            // The transaction must start before the column prompt because AllColumns reads the
            // entities through tr.
            startTransaction();
            status = askForColumnsToInsert();
            if (status != ErrorStatus.OK)
            {
                // evaluate does not run, so the transaction is ended here.
                tr.Dispose();
                return status;
            }
            return ErrorStatus.OK;
        }

        private ErrorStatus evaluate()
        {
            // using disposes tr when the block is left, both after Commit and after the early
            // return.
            using (tr)
            {
                Shp_Report_Table reportTable;
                bool finished = false;
                // Scale for the first pass. Later passes use the scale the jig reports.
                double scale = 0.025;
                while (!finished)
                {
                    // A new report table is built on each pass because the previous table was
                    // erased.
                    reportTable = new Shp_Report_Table(items);
                    reportTable.FilteredColumns = SelectedColumns;
                    reportTable.Header = Header;
                    reportTable.Tr = tr;
                    ErrorStatus status = reportTable.Draw(scale);
                    if (status != ErrorStatus.OK)
                    {
                        // Only InvalidInput is reported, as missing SHX data. Other failures
                        // return without a message.
                        if (status == ErrorStatus.InvalidInput)
                        {
                            MessageBox.Show(_texts.get("IDS_Table_NoSHXData_Error"));
                        }
                        tr.Dispose();
                        return status;
                    }

                    _table = reportTable.Table;
                    ZWDrawer.Add(_table, tr);
                    TableJigMover jigger = new TableJigMover(_table);
                    jigger.Message = _texts.get("IDS_Table_Position_Prompt");
                    jigger.Scale = scale;
                    // A false result sends the loop round again: the jig's scale is kept, the
                    // table is erased, and a new one is drawn. For example, if the jig reports
                    // 0.05 instead of 0.025, the next table is drawn at 0.05.
                    finished = jigger.Evaluate();
                    if (!finished)
                    {
                        scale = jigger.Scale;
                        _table.Erase();
                    }
                }
                tr.Commit();
            }
            return ErrorStatus.OK;
        }



        /// <summary>
        /// A Yes answer takes every column. No opens a dialog listing all columns, and cancelling
        /// it ends as a user break. Any other answer is also a user break.
        /// </summary>
        private ErrorStatus askForColumnsToInsert()
        {
            string question = _texts.get("IDS_Report_AskIfSelectColumn");
            string allKeyword = _texts.get("IDS_Report_AllColumns_KWord");
            string selectKeyword = _texts.get("IDS_Report_SelectColumns_KWord");
            List<String> all = AllColumns;
            IYesNoSelector yesNo = new YesNoSelector_ByCommand(question, allKeyword, selectKeyword, allKeyword);
            DialogResult answer = yesNo.Ask();
            if (answer == DialogResult.Yes)
            {
                SelectedColumns = all;
                return ErrorStatus.OK;
            }
            else if (answer == DialogResult.No)
            {
                IStringsSelector stringsSelector = new
                    StringsSelectorByDialog(_texts, all, _texts.get("IDS_Report_AskForColumns_Prompt"));
                if (stringsSelector.Ask() != DialogResult.OK)
                {
                    return ErrorStatus.UserBreak;
                }
                SelectedColumns = stringsSelector.Selected;
                return ErrorStatus.OK;
            }

            return ErrorStatus.UserBreak;
        }

        private ITextProvider _texts = new ZWGis_Text();
        /// <summary>
        /// Collects attribute names in first-seen order without duplicates and visits each table
        /// name once. For entities from tables A(id, name), A(id, name) and B(id, area), the result
        /// is id, name, area. Only the first entity found in a table supplies that table's
        /// attributes.
        /// </summary>
        private List<string> AllColumns
        {
            get
            {
                List<String> result = new List<string>();
                List<string> tables = new List<string>();
                List<ShpEntity> ent = ShpEntities.Create(items, tr);
                foreach (var shpEntity in ent)
                {
                    string tab = shpEntity.Tablename;
                    if (tables.Contains(tab))
                    {
                        continue;
                    }

                    tables.Add(tab);
                    foreach (var att in shpEntity.Attributes)
                    {
                        if (result.Contains(att))
                        {
                            continue;
                        }

                        result.Add(att);
                    }
                }

                return result;
            }
        }


        /// <summary>
        /// Uses the table name of the first selected entity, or an empty string when nothing is
        /// selected.
        /// </summary>
        private string Header
        {
            get
            {
                if (items == null) { return ""; }
                if (items.Count == 0)
                {
                    return "";
                }

                return ShpEntityFactory.Create(items[0], tr).Tablename;
            }
        }

        private void finalize()
        {
            
        }
    }
}
