using System;
using GIS.Utils;
using Library;

namespace ZWGIS.SHP.Import
{
    /// <summary>
    /// Log of a shapefile import.
    /// </summary>
    public class SHP_ImportLog : GisImport_Log
    {
        public SHP_ImportLog(Logger logger, string commandName) : base(logger, commandName) { }

        public void CannotRead(string path, Exception exception)
        {
            Print(string.Format(ZWGis_Text.Get("IDS_SHP_Import_CannotRead"), path, exception.Message));
        }

        /// <summary>
        /// Features read, entities drawn for them (each part is one entity) and the table of their data.
        /// </summary>
        public void Imported(int features, int entities, string table)
        {
            Print(string.Format(ZWGis_Text.Get("IDS_SHP_Import_Done"), features, entities, table));
        }
    }
}
