/*
 * Defines the CAD commands for labelling shapefile entities and for selecting them by an outline
 * or by a query, plus the export dialog that reuses the query selection. Each command is built by
 * its static entry point, then initialize collects input from the pick set, prompts or a dialog,
 * and a separate evaluate step hands the collected ids or query to a worker object. Label options
 * live in one static field, so choices made in the options dialog carry over to the next labelling
 * run in the session. The query command keeps one transaction open from its dialog until finalize
 * commits it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using GIS.Model;
using GIS.Utils;
using Library;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;

using Application = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace ZWGIS
{
    public class Shp_Export_dlg : ZWGis_Export_dlg
    {
        public Shp_Export_dlg(GIS.Gis_Export_options opts, GIS.Projections projections, Icon icon) : base(opts, projections, icon)
        {
            
        }

        /// <summary>
        /// Order matters: the query-selection command runs first, and the active selection is read
        /// only after it returns, so the export set is whatever that command left selected.
        /// </summary>
        protected override void selectByAdvanced()
        {
            Shp_Select_cmd.Select();
            Selected = SSGet.GetActive();
        }
    }
    /***************************************/

    class Label_cmd : Gis_cmd
    {
        #region Static fields and metohds

        /// <summary>
        /// Shared by every Label_cmd instance; created with defaults on first read and replaced by
        /// the options dialog, so settings persist between runs.
        /// </summary>
        private static GIS.Label_options _options;

        #endregion

        #region Private fields

        private const string commandName = "SHP_Label";

        #endregion

        #region Protected fields   

        protected virtual GIS.Label_options Options
        {
            get
            {
                if (_options == null)
                    _options = new Default_options();
                return _options;

            }
            set { _options = value; }
        }
        #endregion
        #region Protected methods

        /// <summary>
        /// After the base call keeps only ids that form shapefile entities, reads their attributes
        /// into the shared options, which askForOptions then hands to the dialog.
        /// </summary>
        protected override void SetItems(SelectionSet ss)
        {
            base.SetItems(ss);

            Options.Attributes = new SHP_AttributesReader(items).Attributes();
        }
        #endregion

        #region Public fields

        public List<string> Attributes { get; private set; }
        #endregion

        #region Public methods

        [CommandMethod(commandName, CommandFlags.UsePickSet)]
        public static void Run() // This method can have any name
        {
            try
            {
                Label_cmd cmd = new Label_cmd();

                // A failed or cancelled initialize ends the command without a message.
                if (cmd.initialize() != ErrorStatus.OK)
                    return;

                // evaluate always returns OK here, so this message is never printed.
                if(cmd.evaluate()== ErrorStatus.UnknownEntity )
                    ZWPrinter.Print(ZWGis_Text.Get("IDS_Labeling_NoGisDataError"));

            }
            catch (System.Exception exc){ ZWPrinter.Print(exc); }
        }

        /// <summary>
        /// Labels the collected items with whatever options are current.
        /// </summary>
        protected ErrorStatus evaluate()
        {
            new ShpLabeler(Options) { Items = this.items }.Run();

            return ErrorStatus.OK ;
        }
        #endregion

        #region Overrides

        public override string cmdname() { return commandName; }


        /// <summary>
        /// Adds nothing to the base initialization; any status other than OK is passed through
        /// unchanged.
        /// </summary>
        protected override ErrorStatus initialize()
        {
            ErrorStatus status = base.initialize();
            if (status != ErrorStatus.OK)
                return status;

            return ErrorStatus.OK;
        }


        /// <summary>
        /// Override to ask for additional params. 
        /// </summary>
        /// <returns></returns>
        protected override ErrorStatus askForParams()
        {
            // Items are gathered first, so their attributes are already in Options when the dialog
            // opens.
            ErrorStatus status = askForItems( ZWGis_Text.Get("IDS_Labeling_SelEntities_Prompt"));
            if (status != ErrorStatus.OK)
                return status;

            status = askForOptions();
            if (status != ErrorStatus.OK)
                return status;

            return ErrorStatus.OK;
        }

        private ErrorStatus askForOptions()
        {
            Shp_Label_options_dlg dlg = new Shp_Label_options_dlg() { StartPosition = FormStartPosition.CenterParent };
            // The dialog edits the shared options object; on acceptance whatever it returns
            // becomes the new shared value.
            dlg.Options = this.Options;

            // Only Cancel aborts; any other dialog result is treated as acceptance.
            if (dlg.ShowDialog() == DialogResult.Cancel)
                return ErrorStatus.Cancel;

            Options = dlg.Options;

            return ErrorStatus.OK;
        }
        #endregion
    }

    /// <summary>
    /// Test command that labels every object in the drawing with a fixed "Test" style.
    /// </summary>
    class Label_cmd_test : Label_cmd
    {
        [CommandMethod("ltest")] public static void Run()
        {
            Label_cmd_test cmd = new Label_cmd_test();

            
            // Called without initialize, so there are no prompts and no shapefile filtering; items
            // comes straight from the override below.
            cmd.evaluate();
        }

        protected override GIS.Label_options Options
        {
            get
            {
                // A new options object on each read, so the shared static options are neither used
                // nor changed.
                return new GIS.Label_options() { StyleName = "Test"};
            }
        }

        protected override ObjectIdCollection items
        {
            get
            {
                // An empty drawing gives no value, so nothing is labelled.
                return new ObjectIdCollection(Application.DocumentManager.MdiActiveDocument.Editor.SelectAll().Value?.GetObjectIds() ?? new ObjectId[0]);
            }
        }
    }
    /***************************************/


    class Shp_SelectByArea_cmd : Gis_cmd
    {
        private const string commandName = "ZWGis_Select_ByArea";

        /// <summary>
        /// The single entity that drives the area selection.
        /// </summary>
        private ObjectId _item;

        public ObjectId Item { get { return _item; } 
            private set { 
                _item= value; 
            }
        }

        public override string cmdname() { return commandName; }

        [CommandMethod(commandName, CommandFlags.UsePickSet)]
        public static void Select() // This method can have any name 
        {
            Shp_SelectByArea_cmd cmd = new Shp_SelectByArea_cmd();
            // Stops if no entity was chosen or the prompt was cancelled.
            if( cmd.initialize() != ErrorStatus.OK )  return;

            cmd.evaluate();
        }

        protected override ErrorStatus initialize()
        {
            ErrorStatus status= base.initialize();
            if (status != ErrorStatus.OK)
                return status;

            status= askForItem();
            if (status!= ErrorStatus.OK)
                return status;

            ToSelect = new ObjectIdCollection();

            return ErrorStatus.OK;
        }

        public ObjectIdCollection ToSelect { get; private set; }

        private ErrorStatus askForItem()
        {
            ObjectIdCollection sel = SSGet.GetActive();
            // Only a pick set of one object is taken; otherwise the outline is asked.
            if (sel != null && sel.Count == 1)
            {
                Item = sel[0];
            }
            else
            {
                EntitySelector ss_sel = new EntitySelector(ZWGis_Text.Get("IDS_SelectByArea_prompt"), "");
                ErrorStatus status = ss_sel.AskForEntity();
                if (status != ErrorStatus.OK)
                    return status;
                Item = ss_sel.Selected;
            }

            return ErrorStatus.OK;
        }

        private void evaluate()
        {
            // Hands the chosen entity to the area selector.
            new Shp_SelectorByArea(Item).Evaluate();
        }
    }
    /**********************************************/
    class Shp_Select_cmd : Gis_cmd
    {
        private const string commandName = "ZWGis_Select";
        public string Query { get; private set; }
        /// <summary>
        /// Name of the table picked in the dialog; used as the key into its ItemsByTable.
        /// </summary>
        private string selectedTableName;
        private ShpEntities FilteredItems { get; set; }

        public override string cmdname() { return commandName; }

        [CommandMethod(commandName)]
        public static void Select() // This method can have any name
        {
            Shp_Select_cmd cmd = new Shp_Select_cmd();

            if (cmd.initialize() != ErrorStatus.OK)
                return;

            // The transaction is committed even when the selection fails.
            try { cmd.evaluate(); }
            finally { cmd.finalize(); }
        }

        protected override ErrorStatus initialize()
        {
            ErrorStatus status = base.initialize();
            if (status != ErrorStatus.OK)
                return status;

            // Started before the dialog because the dialog reads through this transaction; every
            // path after this must commit it.
            base.startTransaction();

            Shp_Select_dlg dlg = new Shp_Select_dlg(tr) { StartPosition = FormStartPosition.CenterParent };
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                // Cancel commits here, since Select's finally block is never reached when
                // initialize fails.
                finalize();
                return ErrorStatus.Cancel;
            }

            Query = dlg.Query();
            selectedTableName = dlg.SelectedTable;
            // Only the entries for the chosen table are kept, and the query later runs against
            // that table.
            FilteredItems = dlg.ItemsByTable[selectedTableName];
            
            return ErrorStatus.OK;
        }

        private void evaluate()
        {
            ZwShp_Selector selector = new ZwShp_Selector(FilteredItems.Table);
            // Echoes the query text, runs it against the chosen table and selects the ids it
            // returns.
            ZWPrinter.Print(Query);
            SelectorByObjectIds.Select(selector.Select(Query));
        }

        private void finalize()
        {
            tr.Commit();
        }
    }

    /// <summary>
    /// Passes the caller's open transaction to the shared select dialog.
    /// </summary>
    class Shp_Select_dlg : ZWGis_Select_dlg
    {
        public Shp_Select_dlg(Transaction tr) : base(tr) { }
    }
}
