/*
 * Run initializes the ZWGIS command and, only if that returns OK, calls GisPanel_mem.Enable before
 * GisPanel.Initialize.
 */
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    class GisPanel_cmd : Gis_cmd
    {
        const string
            commandName = "ZWGIS";

        public override string cmdname()
        {
           return commandName;
        }

        static public void Run()
        {
            GisPanel_cmd cmd = new GisPanel_cmd();
            if (cmd.initialize() != ErrorStatus.OK)
                return;

            cmd.evaluate();
        }

        private void evaluate()
        {
            GisPanel_mem.Enable();
            GisPanel.Initialize();
        }
    }
}
