/*
 * Runs the ZWGis_TableEdit command. After the common Gis_cmd setup, it shows a dialog for the
 * tables held by ShpTables. No entities are selected and no transaction is started here. evaluate
 * builds a ZwShp_TableCreator_dlg with localized text and gives it the table list. It reports a
 * user break unless the dialog returns OK. initialize adds nothing beyond the base setup, and
 * finalize has no body.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GIS;
using Library;
using Microsoft.VisualBasic;
using System.Security.AccessControl;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZWGeo;
using ZWGIS;
using ZWLibrary;

namespace ZWGIS
{
    class Gis_TableCreator_cmd : Gis_cmd
    {
        private const String commandName = "ZWGis_TableEdit";
        public override String cmdname() { return commandName;}

        /// <summary>
        /// UsePickSet lets the command start with entities already selected, although this code
        /// does not read them.
        /// </summary>
        [ZwSoft.ZwCAD.Runtime.CommandMethodAttribute("ZWGis_TableEdit",
            ZwSoft.ZwCAD.Runtime.CommandFlags.Modal |
            ZwSoft.ZwCAD.Runtime.CommandFlags.UsePickSet)]
        static public void Run()
        {
            Gis_TableCreator_cmd cmd = new Gis_TableCreator_cmd();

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
            return ErrorStatus.OK;
        }

        protected ErrorStatus evaluate()
        {
            ITextProvider textProvider = new ZWGis_Text();
            List<DataTable> tables;
            tables = new ShpTables().Tables;
            ZwShp_TableCreator_dlg dlg;
            dlg = new ZwShp_TableCreator_dlg(textProvider);
            dlg.Tables = tables;
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return ErrorStatus.UserBreak;
            }
            return ErrorStatus.OK;
        }

        protected void finalize()
        {
            
        }
    }
}
