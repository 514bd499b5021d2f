/*
 * Repeatedly prompts for a selection and reverses the vertex order of every selected polyline,
 * until the prompt returns anything other than OK. Each selection is handled in its own committed
 * transaction. Run calls the empty Evaluate first and then does all of the work itself.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWGIS;
using ZWGeo;
using ZWLibrary;

namespace ZWGeo.Commands
{
    class ReversePolyline_cmd : ZWGeo_cmd
    {
        private const string commandName = "ZWGEO:ReversePolyline";
        public override string cmdname() { return commandName; }

        [CommandMethod(commandName)]
        public static void Run()
        {
            var rpc = new ReversePolyline_cmd();
            rpc.Evaluate();
            while (true)
            {
                var s = new SSGet();
                if (s.AskForAnyEntities() != SSGet.Result.OK)
                {
                    break;
                }
                using (Transaction t = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    foreach(ObjectId item in s.Items)
                    {
                        var e = t.GetObject(item, OpenMode.ForWrite) as Entity;
                        // Only Polyline entities are reversed; other selected types are opened for
                        // write but left unchanged.
                        if(e != null && e is Polyline)
                        {
                            (e as Polyline).ReverseCurve();
                        }
                    }
                    t.Commit();
                }
            }
        }
        private void Evaluate()
        {
        }

    }
}
