using Library;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;
using ZWGIS;

namespace ZWGeo
{
    /// <summary>
    /// Copies the data record of one picked base entity onto the selected entities.
    /// </summary>
    class Shp_Data_Clone_cmd : Shp_Data_Add_cmd
    {
        private const string commandName = "ZWGis_DataClone";

        private ITextProvider texts = new ZWGIS.ZWGis_Text();

        private ObjectId BaseEntity;

        private System.Collections.Generic.Dictionary<string, object> data;

        public override string cmdname()
        {
            return commandName;
        }

        [CommandMethod(commandName, CommandFlags.UsePickSet)]
        static public void Run()
        {
            Shp_Data_Clone_cmd cmd = new Shp_Data_Clone_cmd();
            if (cmd.Init() != ErrorStatus.OK)
            {
                return;
            }

            ErrorStatus es = cmd.evaluate();
            cmd.Print(es);
        }

        protected override ErrorStatus initData()
        {
            ErrorStatus es = askForBaseEntity();
            if (es != ErrorStatus.OK)
            {
                return es;
            }

            // The base entity's table and values are read in their own transaction, which is then
            // committed and dropped so AppendData can start a fresh one.
            startTransaction();
            ShpEntity e = ShpEntityFactory.Create(BaseEntity, tr);
            table = new ShpTables().Get(e?.Tablename);
            // Holds the base entity's values by field name.
            data = e?.Data;
            tr.Commit();
            tr = null;

            // A base without data cannot be a pattern; a record whose table is gone is
            // InvalidInput, as in Shp_Data_Attach_cmd.
            if (data == null)
            {
                ZWPrinter.Print(texts.get("IDS_SHP_DataClone_cmd_base_invalidSelection_warning"));
                return ErrorStatus.Cancel;
            }
            if (table == null) return ErrorStatus.InvalidInput;
            return ErrorStatus.OK;
        }

        private ErrorStatus askForBaseEntity()
        {
            EntitySelector sel = new EntitySelector(texts.get("IDS_SHP_DataClone_cmd_base_prompt"), texts.get("IDS_SHP_DataClone_cmd_base_invalidSelection_warning"));
            ErrorStatus es = sel.AskForEntity();
            if (es != ErrorStatus.OK)
            {
                return es;
            }
            BaseEntity = sel.Selected;
            return ErrorStatus.OK;
        }

        protected override object[] dataToAppend
        {
            get
            {
                // The values go in the order of the table's columns, matched by field name; a
                // column the record does not hold (the table changed since) gets its default.
                return table.Columns.Cast<DataColumn>().Select(c => data.ContainsKey(c.ColumnName) ? data[c.ColumnName] : c.DefaultValue).ToArray();
            }
        }
    }
}
