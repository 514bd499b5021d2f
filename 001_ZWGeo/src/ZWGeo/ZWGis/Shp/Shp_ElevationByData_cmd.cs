/*
 * Command that sets the elevation of selected entities from shapefile attribute data. Init runs
 * the base checks, asks for entities (which may come from the pick set) and prepares the elevation
 * provider with the selection inside a committed transaction. Evaluate then opens each entity for
 * write in a second transaction and raises it to the value the provider returns for that entity.
 * Finalize runs both when Init fails and when the work completes.
 */
using Library;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWGeo;
using ZWGIS;
using ZWGIS.SHP.services;
using ZWLibrary;
using ZWLibrary.Readers;

namespace ZWGeo.ZWGis.Shp
{
    class Shp_ElevationByData_cmd : ZWGeo_cmd
    {
        ITextProvider texts;
        IElevationProvider elevation;
        private const string commandName = "Shp_Elevation";
        private ObjectIdCollection items;

        private Shp_ElevationByData_cmd()
        {
            texts = new ZWGis_Text();
            elevation = new ElevationBySHPAttributeSelected(texts);
        }
        public override string cmdname() { return commandName; }

        [CommandMethod(commandName, CommandFlags.UsePickSet)]
        public static void Run()
        {
            var sc = new Shp_ElevationByData_cmd();
            var st = sc.Init();
            if (st != ErrorStatus.OK)
            {
                sc.Finalize();
                return;
            }
            sc.Evaluate();
            sc.Finalize();
        }
        public override ErrorStatus Init()
        {
            var st = base.Init();
            if (st != ErrorStatus.OK)
            {
                return st;
            }

            st = SelectItems();
            if (st != ErrorStatus.OK)
            {
                return st;
            }
            base.startTransaction();
            st = (elevation as ElevationBySHPAttributeSelected).Init(items, tr);
            // The commit comes before the status check, so the transaction is closed even when the
            // provider fails to initialize.
            tr.Commit();
            if (st != ErrorStatus.OK)
            {
                return st;
            }
            return ErrorStatus.OK;
        }

        private ErrorStatus SelectItems()
        {
            var selector = new SSGet(texts.get("IDS_ElevationByData_SelectEntities_prompt"));
            if (selector.AskForAnyEntities() != SSGet.Result.OK)
            {
                // Any result other than OK becomes UserBreak, which stops the command before any
                // transaction starts.
                return ErrorStatus.UserBreak;
            }
            items = selector.Items;
            return ErrorStatus.OK;
        }

        private void Evaluate()
        {
            base.startTransaction();
            foreach(ObjectId item in items)
            {
                var e = tr.GetObject(item, OpenMode.ForWrite) as Entity;
                var el = new Elevator(e);
                el.Elevate(elevation.Elevation(e));
            }
            tr.Commit();
        }
    }
}
