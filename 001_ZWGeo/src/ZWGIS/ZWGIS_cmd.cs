/*
 * Provides the base class for GIS commands and the GML import, GML print and shapefile update
 * commands built on it. Gis_cmd gathers entities from the pick set or a selection prompt and keeps
 * only those ShpEntityFactory can turn into shapefile entities, reading them inside a short
 * transaction. Each command runs in the same order: initialize collects input and returns a
 * status, evaluate does the work, finalize commits, zooms or unlocks. A command stops when
 * initialize returns anything other than OK.
 */
using System;

using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

using System.Windows.Forms;
using ZWGeo;
using ZWLibrary;
using Library;

using GIS.Model;
using GIS.Utils;

using Application = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace ZWGIS
{
    public abstract class Gis_cmd : ZWGeo_cmd
    {


        #region Protected fields

        /// <summary>
        /// Filled by SetItems with only the ids that form shapefile entities; a subclass may
        /// override the getter to supply ids directly.
        /// </summary>
        protected virtual ObjectIdCollection items { get; private set; }
        #endregion


        #region Protected methods

        /// <summary>
        /// Passes through the status of the inherited Init; subclasses call this first and stop on
        /// any non-OK result.
        /// </summary>
        protected virtual ErrorStatus initialize()
        {
            ErrorStatus
            status = Init();
            if (status != ErrorStatus.OK)
                return status;
            return ErrorStatus.OK;
        }

        /// <summary>
        /// Uses the pick set when one exists, without prompting; otherwise asks with the given
        /// prompt. A cancelled prompt returns Cancel and leaves items as they were.
        /// </summary>
        protected ErrorStatus askForItems(string prompt)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            PromptSelectionResult r = ed.SelectImplied();

            if (r.Status == PromptStatus.OK)
            {
                SetItems(r.Value);
                return ErrorStatus.OK;
            }


            PromptSelectionOptions o = new PromptSelectionOptions();
            o.MessageForAdding = prompt;
            r = ed.GetSelection(o);
            if (r.Status != PromptStatus.OK)
                return ErrorStatus.Cancel;

            SetItems(r.Value);

            return ErrorStatus.OK;
        }

        /// <summary>
        /// Rebuilds items from scratch, so ids from an earlier call are dropped. An id whose entity
        /// cannot become a shapefile entity is skipped: five picked objects with two shapefile
        /// entities leave two ids. On an exception it is printed, items keeps the ids added so far,
        /// and the transaction is still committed.
        /// </summary>
        protected virtual void SetItems(SelectionSet ss)
        {
            Transactionable t = new Transactionable(log);

            try
            {
                t.StartTransaction();
                items = new ObjectIdCollection();

                ObjectIdCollection ids = new ObjectIdCollection(ss.GetObjectIds());
                foreach (ObjectId id in ids)
                {
                    if (ShpEntityFactory.Create(id, t.Tr) == null)
                        continue;

                    items.Add(id);
                }
                return;
            }
            catch (System.Exception exc) { ZWPrinter.Print(exc); }
            finally { t.CommitTransaction(); }

            return;
        }
        #endregion


        #region Private fields
        /// <summary>
        /// Shared by the SetItems transaction of every command.
        /// </summary>
        private static IZWLogger log = new Gis_Debug_Logger();
        #endregion
    }
    #region GML commands
    public class GML_Import_cmd : Gis_cmd
    {
        private GML_Importer importer= null;
        /// <summary>
        /// Log file under the application data folder, rebuilt on each read.
        /// </summary>
        private string logPath { get { return ZWGeoApp.AppData + @"\GMLImport.log"; } }

        private ITextProvider _texts;

        private const string commandName = "GML_Import";

        /*
         * overrides
        */
        #region Overrides

        public override string cmdname() { return commandName; }
        #endregion

        #region Public static methods
        [CommandMethod(commandName)]
        public static void GML_Import() // This method can have any name
        {
            GML_Import_cmd cmd= new GML_Import_cmd();

            if (cmd.initialize() != ErrorStatus.OK)
                return;

            cmd.evaluate();
            cmd.finalize();
        }

        /// <summary>
        /// Private, so instances come only from the static entry point; the importer and its text
        /// log exist before any prompt is shown.
        /// </summary>
        private GML_Import_cmd()
        {
            GisImport_Log log = new GisImport_Log(this.newLog(), commandName);
            importer = new GML_Importer(true, ref log, false, new SimpleWFSDrawer());
            _texts= new ZWGis_Text();
        }

        private Logger newLog()
        {
            return new Logger_TxtFile(logPath);
        }
        #endregion


        /*
         * overridables
         */
        #region Overridables

        protected override ErrorStatus initialize()
        {
            ErrorStatus status = base.initialize();
            if (status != ErrorStatus.OK)
                return status;

            // Only a default extension is set; no filter restricts which file can be chosen.
            OpenFileDialog ofd = new OpenFileDialog()
            {
                DefaultExt = "GML"
            };
            if (ofd.ShowDialog() != DialogResult.OK)
                return ErrorStatus.Cancel;

            Path= ofd.FileName;

            status = askForInverted();
            if (status != ErrorStatus.OK)
                return status;

            return ErrorStatus.OK;
        }

        /// <summary>
        /// Asks whether to draw inverted, with the normal keyword as default. Arbitrary input is
        /// accepted, and any answer other than the inverted keyword means normal drawing.
        /// </summary>
        private ErrorStatus askForInverted()
        {
            PromptKeywordOptions pko= new PromptKeywordOptions(_texts.get("IDS_GML_AskForInverted"))    {
                        AllowNone = false,
                        AllowArbitraryInput = true,
                        Keywords = {
                            _texts.get("IDS_GML_AskForInverted_NormalKWord"),
                            _texts.get("IDS_GML_AskForInverted_InvertedKWord")
                        }
                    };
            pko.Keywords.Default = _texts.get("IDS_GML_AskForInverted_NormalKWord");

            PromptResult pr = Application.DocumentManager.MdiActiveDocument.Editor.GetKeywords(pko);
            // Both a plain OK and a keyword result count as an answer; anything else cancels.
            if (pr.Status != PromptStatus.OK && pr.Status != PromptStatus.Keyword)
               return ErrorStatus.Cancel; 

            DrawInverted = (pr.StringResult == _texts.get("IDS_GML_AskForInverted_InvertedKWord")) ;

            return ErrorStatus.OK;
        }

        #endregion

        #region Private fields 

        string Path { get; set; }
        public bool DrawInverted { get; private set; }
        #endregion

        #region Private methods

        private void evaluate()
        {
            // The answer is copied into the importer just before it reads the file.
            importer.Inverted = DrawInverted;
            importer.Evaluate(Path);
        }

        private void finalize()
        {
            // Zooms to the drawing extents so the imported features are in view.
            Zoom.Extends();
        }
        #endregion
    }

    internal class GML_Print_cmd : Gis_cmd
    {
        private ObjectIdCollection selected;
        private const string commandName = "GML_Print";

        private GML_Print_cmd() { }

        /*
         * overrides
        */
        #region Overrides

        [CommandMethod(commandName, CommandFlags.UsePickSet)]
        public static void Run() // This method can have any name
        {
            // The entry point only prints the ToBeImplemented status and builds no command object.
            ZWPrinter.Print(ErrorStatus.ToBeImplemented);
        }

        public override string cmdname() { return commandName; }



        protected override ErrorStatus initialize()
        {
            ErrorStatus status = base.initialize();
            if (status != ErrorStatus.OK)
                return status;

            // Uses the active selection, prompting only when there is none; no selection after the
            // prompt means Cancel.
            selected = SSGet.GetActive();
            if (selected == null)
                selected = SSGet.Select(ZWGis_Text.Get("IDS_GML_Print_PromptForItems"));

            if (selected == null)
                return ErrorStatus.Cancel;

            // Opened only after a selection exists, so a cancelled prompt leaves no transaction
            // open.
            startTransaction();

            return ErrorStatus.OK;
        }
        #endregion


        #region Private methods
        private void evaluate()
        {
            new GML_FeatureCollection_Reader(selected, tr);
        }

        private void finalize()
        {
            tr.Commit();
        }
        #endregion
    }
    #endregion // GML commands

    /// <summary>
    /// Sets a tag to a new value on the given entities while the active document is locked.
    /// </summary>
    public class ShpEntityUpdate_cmd : Gis_cmd
    {
        private ShpEntity_Modificator modificator;

        public ShpEntityUpdate_cmd(ObjectIdCollection items, string tag, string newval)
        {
            modificator = new ShpEntity_Modificator(items, tag, newval);
        }

        public override string cmdname() { return "ShpEntityUpdate_cmd"; }

        /// <summary>
        /// Lock, modify, unlock: unlocking happens only when initialize succeeded, since that is
        /// where the lock is taken.
        /// </summary>
        public void Update()
        {
            if (initialize() != ErrorStatus.OK)
                return;

            // finalize runs whatever status the modificator returns.
            evaluate();

            finalize();
        }

        private ErrorStatus evaluate()
        {
            return modificator.Evaluate();
        }

        private void finalize()
        {
            docloc.Unlock();
        }

        protected override ErrorStatus initialize()
        {
            ErrorStatus status = base.initialize();
            if (status != ErrorStatus.OK)
                return status;

            docloc.Lock();

            return ErrorStatus.OK;
        }

        #region Fields

        /// <summary>
        /// Created with the command and shared by initialize and finalize.
        /// </summary>
        private DocLocker docloc = new DocLocker();
        #endregion

    }
}
