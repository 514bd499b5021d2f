using Library;
using System.Collections.Generic;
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
            table = new ShpTables().Get(e.Tablename);
            // Holds the base entity's values by field name; the values are later appended in the
            // dictionary's order.
            data = e.Data;
            tr.Commit();
            tr = null;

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
                // The values follow the dictionary's order and must line up with the table's
                // columns.
                return data.Values.ToArray();
            }
        }
    }
}
