/*
 * Command Gis_Import runs the base SHP import with this maps library. It uses default options with
 * symbols enabled, and those symbols are taken from the BDOT10k folder when that folder exists.
 */
using GIS;
using GIS.ViewModel;
using Library;
using System.IO;
using ZW_Maps;
using ZWGeo;
using ZWLibrary;

namespace ZWGeo.Commands
{
    public class ZWGeo_SHP_Import_cmd : SHP_Import_cmd
    {
        [ZwSoft.ZwCAD.Runtime.CommandMethod("Gis_Import")]
        public static void DrawSHP()
        {
            var cmd = new ZWGeo_SHP_Import_cmd();
            cmd.Run();
        }

        ILibrariesRepo _libraries = new ZWGeoMapsRepo();
        /// <summary>
        /// A repository assigned through this setter must still contain the "BDOT10k" key, or
        /// createOptions throws on the dictionary lookup.
        /// </summary>
        protected override ILibrariesRepo LibrariesRepository { get => _libraries; set => _libraries = value; }

        protected override GIS.Shp.SHP_Import_options createOptions()
        {
            var options = new ZWGIS.SHP_Import_Default_options();
            options.SymbolsOptions.Enable = true;
            var path = _libraries.Maps["BDOT10k"];
            // The symbols path is set only for an existing folder. Otherwise the path from the
            // default options is kept.
            if (Directory.Exists(path))
            {
                options.SymbolsOptions.SymbolsPath = path;
            }
            return options;
        }
    }
}
