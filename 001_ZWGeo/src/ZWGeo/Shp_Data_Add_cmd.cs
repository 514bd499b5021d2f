/*
 * Provides the shared flow for commands that attach a data record to shape entities. Init runs
 * base initialization and then the subclass's initData, which chooses the table. evaluate asks for
 * entities and sorts each into verified or notverified. It then writes the table name, the columns
 * and the subclass's dataToAppend to every verified entity in one transaction. Entities that
 * already carry data are highlighted one at a time and kept only if the user confirms the
 * overwrite.
 */
using System;
using System.Data;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWGIS;
using ZWLibrary;
using Exception = System.Exception;

namespace ZWGeo
{
    abstract class Shp_Data_Add_cmd : ZWGeo_cmd
    {
        /// <summary>
        /// Taken from the document that is active when the command object is created;
        /// OnItemsSelected opens its transaction on this database.
        /// </summary>
        protected Database db = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;

        protected ObjectIdCollection selected;

        /// <summary>
        /// verified objects found within selected ones
        /// </summary>
        protected ObjectIdCollection verified = new ObjectIdCollection();

        /// <summary>
        /// notverified objects found within the selected ones
        /// </summary>
        protected ObjectIdCollection notverified = new ObjectIdCollection();

        protected DataTable table;

        public override string cmdname()
        {
            return "";
        }

        /// <summary>
        /// initData runs only after base initialization succeeds; any non-OK status from either
        /// stops the command, and the status of initData is printed.
        /// </summary>
        public override ErrorStatus Init()
        {
            ErrorStatus es = base.Init();
            if (es != ErrorStatus.OK)
            {
                return es;
            }

            es = initData();
            if (es != ErrorStatus.OK)
            {
                Print(es);
                return es;
            }
            return ErrorStatus.OK;
        }

        protected abstract ErrorStatus initData();

        protected ErrorStatus evaluate()
        {
            ErrorStatus es;
            es = askForEntities();
            if (es != ErrorStatus.OK)
            {
                return es;
            }

            es = AppendData();
            return es;
        }

        private ErrorStatus askForEntities()
        {
            var selected = SSGet.Select(ZWGis_Text.Get("IDS_DataAttach_askForEntitiesPrompt"));
            if (selected == null) return ErrorStatus.Cancel;
            // Both a null and an empty selection end as Cancel, which Print keeps silent.
            if (selected.Count == 0) return ErrorStatus.Cancel;
            this.selected = selected;
            // Sorting must happen before AppendData, which writes only to the verified ids.
            OnItemsSelected();
            return ErrorStatus.OK;
        }

        private ErrorStatus AppendData()
        {
            startTransaction();
            foreach (ObjectId id in verified)
            {
                // dataToAppend is read once per entity, so a subclass may produce a fresh array
                // for each one.
                new ShpDataAppender(id, tr).AppendData(table.TableName, table.Columns, dataToAppend);
            }
            tr.Commit();
            return ErrorStatus.OK;
        }

        /// <summary>
        /// data which will be appended to shape
        /// </summary>
        protected abstract object[] dataToAppend { get; }

        private void OnItemsSelected()
        {
            using (Transaction t = this.db.TransactionManager.StartTransaction())
            {
                // Each id is tested in order: a type that ShpEntityFactory rejects goes to
                // notverified, an entity with existing data is left to the user, and any other
                // entity goes to verified.
                foreach (ObjectId id in this.selected)
                {
                    if (!isValidEntityType(id))
                    {
                        OnInvalidEntityFound(id);
                        continue;
                    }
                    if (hasOtherData(id, t))
                    {
                        OnItemWithOtherDataFound(id);
                        continue;
                    }
                    OnValidEntityFound(id);
                }
                // This transaction ends before AppendData starts its own through startTransaction.
                t.Commit();
            }
        }

        private bool isValidEntityType(ObjectId id)
        {
            return ShpEntityFactory.ValidateType(id);
        }

        private bool hasOtherData(ObjectId id, Transaction t)
        {
            // Any non-null Data counts as existing data.
            return ShpEntityFactory.Create(id, t).Data != null;
        }

        private void OnItemWithOtherDataFound(ObjectId id)
        {
            highlight(id);
            // Yes keeps the entity for writing and No moves it to notverified; the selection is
            // cleared after either answer.
            if (askToConfirmOverwrite())
            {
                OnValidEntityFound(id);
            }
            else
            {
                OnInvalidEntityFound(id);
            }
            unhighlight(id);
        }

        private void OnInvalidEntityFound(ObjectId id)
        {
            notverified.Add(id);
        }

        private void OnValidEntityFound(ObjectId id)
        {
            verified.Add(id);
        }

        private void highlight(ObjectId id)
        {
            ObjectIdCollection ids = new ObjectIdCollection();
            ids.Add(id);
            SSGet.SetSelected(ids);
        }

        private void unhighlight(ObjectId id)
        {
            // Clears the whole selection, not only id.
            SSGet.ClearSelection();
        }

        private bool askToConfirmOverwrite()
        {
            return System.Windows.Forms.MessageBox.Show(ZWGis_Text.Get("IDS_ConfirmOverwriteData_Question"), ZWGis_Text.Get("IDS_ConfirmOverwriteData_Header"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes;
        }

        protected void Print(ErrorStatus es)
        {
            // Cancel prints nothing, OK prints the attach confirmation, Exception prints the
            // no-table warning, and any other status prints its enum name.
            if (es == ErrorStatus.Cancel) return;
            if (es == ErrorStatus.OK)
            {
                Print(ZWGis_Text.Get("IDS_DataAttach_Confirm"));
                return;
            }
            if (es == ErrorStatus.Exception)
            {
                Print(ZWGis_Text.Get("IDS_DataAttach_NoTableWarning"));
                return;
            }
            Print(es.ToString());
        }

        private void Print(string message)
        {
            ZWPrinter.Print(message);
        }
    }
}
