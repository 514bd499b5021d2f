/*
 * Runs the ZWGis_DataAttach command. The user picks one of the existing shape tables, and a row of
 * that table's column defaults is attached to the selected entities.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZwSoft.ZwCAD.Runtime;
using ZWGIS;
using GIS;
using ZWLibrary;

namespace ZWGeo
{
    class Shp_Data_Attach_cmd : Shp_Data_Add_cmd
    {
        private const string commandName = "ZWGis_DataAttach";

        public override string cmdname()
        {
            return commandName;
        }

        [CommandMethod(commandName, CommandFlags.UsePickSet)]
        static public void Run()
        {
            Shp_Data_Attach_cmd cmd = new Shp_Data_Attach_cmd();
            // Init has already printed any initData failure, so nothing more is printed here.
            if (cmd.Init() != ErrorStatus.OK)
            {
                return;
            }

            ErrorStatus es = cmd.evaluate();
            cmd.Print(es);
        }

        protected override ErrorStatus initData()
        {
            System.Collections.Generic.List<string> tables = new ShpTables().Names;
            // A missing or empty table list becomes Exception, which Print shows as the no-table
            // warning.
            if (tables == null) return ErrorStatus.Exception;
            if (tables.Count == 0) return ErrorStatus.Exception;
            ZwShp_Table_Selector_dlg frm = new ZwShp_Table_Selector_dlg();
            frm.Tables = tables;
            if (tables.Count > 0) frm.SelectedTableName = tables[0];
            if (frm.ShowDialog() != DialogResult.OK) return ErrorStatus.Cancel;
            table = new ShpTables().Get(frm.SelectedTableName);
            // A name that resolves to no table gives InvalidInput, printed as its enum name.
            if (table == null) return ErrorStatus.InvalidInput;
            return ErrorStatus.OK;
        }

        protected override object[] dataToAppend
        {
            get
            {
                // NewRow fills each column with its default value, or DBNull where none is set;
                // the row is never added to the table.
                return table.NewRow().ItemArray;
            }
        }
    }
}
