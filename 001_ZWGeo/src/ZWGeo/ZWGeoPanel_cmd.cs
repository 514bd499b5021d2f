/*
 * Registers the ZWGIS command. After base initialization succeeds, it calls Enable on
 * ZWGeo_Panel_mem and then Initialize on ZWGeo_Panel.
 */
using ZWGIS;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGeo
{
    class ZWGeoPanel_cmd : Gis_cmd
    {
        const string commandName = "ZWGIS";
        public override string cmdname()
        {
            return commandName;
        }
        
        [CommandMethod(commandName)]
        static public void Run()
        {
            ZWGeoPanel_cmd cmd = new ZWGeoPanel_cmd();
            if (cmd.initialize() != ErrorStatus.OK)
            {
                // A failed initialize ends the command before either panel call.
                return;
            }
            cmd.evaluate();
        }

        void evaluate()
        {
            ZWGeo_Panel_mem.Enable();
            ZWGeo_Panel.Initialize();
        }
    }
}
