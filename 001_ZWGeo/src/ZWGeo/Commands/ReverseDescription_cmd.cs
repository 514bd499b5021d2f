/*
 * Repeatedly prompts for a selection and turns each selected MText, block reference or single-line
 * text by half a turn, flipping its orientation. The loop ends only when the prompt returns
 * anything other than OK, so one command run can flip several selections in turn. Each selection
 * is handled in its own transaction, which is committed after all of its entities are processed.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZWGIS;
using ZWGeo;
using ZWLibrary;

namespace ZWGeo.Commands
{
    class ReverseDescription_cmd : ZWGeo_cmd
    {
        private const string commandName = "ZWGEO:ReverseDescription";
        public override string cmdname() { return commandName; }

        [CommandMethod(commandName)]
        public static void Run()
        {
            var cmd = new ReverseDescription_cmd();
            cmd.Evaluate();
        }

        private void Evaluate()
        {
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
                        if(e != null)
                        {
                            // Adding pi radians turns the entity 180 degrees, so a rotation of 0.5
                            // becomes about 3.64; entities of any other type are opened for write
                            // but left as they are.
                            if(e is MText)
                            {
                                (e as MText).Rotation += Math.PI;
                            }
                            else if(e is BlockReference)
                            {
                                (e as BlockReference).Rotation += Math.PI;
                            }
                            else if (e is DBText)
                            {
                                (e as DBText).Rotation += Math.PI;
                            }
                        }
                    }
                    t.Commit();
                }
            }
        }
    }
}
