/*
 * Runs the ZWGis_DataDetach command. Run creates the command and calls Init, which opens a
 * transaction once base initialization succeeds. evaluate asks the user for entities and passes
 * them, with that transaction, to ShpDataDetacher. Run then prints the resulting status and
 * commits. The transaction stays in the inherited tr field from Init until finalize. finalize runs
 * after evaluate whatever status it returned, but not when Init fails.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ZwSoft.ZwCAD.Runtime;
using ZWGIS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;
using Exception = System.Exception;

namespace ZWGeo
{
    class Gis_Data_Detach_cmd : Gis_cmd
    {
        private const string commandName = "ZWGis_DataDetach";

        ObjectIdCollection selected;

        public override string cmdname()
        {
            return commandName;
        }

        [CommandMethod(commandName, CommandFlags.UsePickSet)]
        static public void Run()
        {
            Gis_Data_Detach_cmd cmd = new Gis_Data_Detach_cmd();
            ErrorStatus es = cmd.Init();
            if (es != ErrorStatus.OK)
            {
                // A failed Init is reported through the same status mapping, and no transaction is
                // left to commit.
                cmd.Print(es);
                return;
            }

            es = cmd.evaluate();
            cmd.Print(es);
            // Commits even when evaluate returned an error, so whatever the detacher changed in tr
            // before stopping is kept.
            cmd.finalize();
        }

        /// <summary>
        /// if no table found in dwg file
        /// </summary>
        /// <param name="es"></param>
        private void Print(ErrorStatus es)
        {
            // Maps statuses to messages: Cancel prints nothing, NotATable prints the no-data
            // warning, OK prints the confirmation, and any other status prints its enum name.
            if (es == ErrorStatus.Cancel) return;
            if (es == ErrorStatus.NotATable)
            {
                Print(ZWGis_Text.Get("IDS_DataDetach_HasNoDB_Warning"));
                return;
            }
            if (es == ErrorStatus.OK)
            {
                Print(ZWGis_Text.Get("IDS_DataDetach_Confirm"));
                return;
            }
            Print(es.ToString());
        }

        private void Print(string message)
        {
            ZWPrinter.Print(message);
        }

        public override ErrorStatus Init()
        {
            ErrorStatus es = base.Init();
            if (es != ErrorStatus.OK)
            {
                return es;
            }
            startTransaction();
            return ErrorStatus.OK;
        }

        protected ErrorStatus evaluate()
        {
            ErrorStatus es;
            es = askForEntities();
            if (es != ErrorStatus.OK)
            {
                return es;
            }
            es = new ShpDataDetacher().Run(selected, tr);
            if (es != ErrorStatus.OK)
            {
                return es;
            }
            return ErrorStatus.OK;
        }

        private ErrorStatus askForEntities()
        {
            selected = SSGet.Select(ZWGis_Text.Get("IDS_DataDetach_askForEntitiesPrompt"));
            // Only a null selection counts as Cancel, which Print keeps silent; an empty but
            // non-null collection still goes to the detacher.
            if (selected == null) return ErrorStatus.Cancel;
            return ErrorStatus.OK;
        }

        protected void finalize()
        {
            tr.Commit();
        }

    }
}
