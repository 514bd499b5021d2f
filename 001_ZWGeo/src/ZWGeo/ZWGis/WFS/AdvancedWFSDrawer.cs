/*
 * Draws a downloaded WFS result into the active drawing while holding the document lock. With
 * WithData set, the file at Path goes through the full XML importer. Any features the importer
 * could not handle are written to a separate file, which SimpleWFSDrawer then draws as plain
 * geometry. Otherwise the caller-supplied reader parses Path and SimpleWFSDrawer draws everything.
 */
using BDOT500.ProjektMapy;
using GIS.Utils;
using GIS;
using ZW_Maps.services.Drawers;
using ZWLibrary;
using ZWMS;
using BDOT500.poj.services;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Runtime;
using ZW_Maps;
using GML;
using ZWGIS;
using GIS.Parser;

namespace ZWGeo.ZWGis.WFS
{
    public class AdvancedWFSDrawer : IWFSDrawer
    {
        public GMLReader reader { get; set; }
        public string Path { get; set; }
        public GisImport_Log log { get; set; }
        public string UnhandledFeaturesPath { get; private set; }
        public bool Inverted { get; set; }
        public bool WithData { get; set; }

        public void Draw()
        {
            var doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
            {
                return;
            }
            using (doc.LockDocument())
            {

                if (WithData)
                {
                    // Cleared on each data run so that a path left over from an earlier run is
                    // never drawn again.
                    UnhandledFeaturesPath = null;
                    ZWMaps_project.Initialize(PlugInApplication.Appdata.ConfigsPath);
                    var importer = new XML_Importer();
                    var res = importer.Execute(Path, false);
                    if (!string.IsNullOrEmpty(importer.UnhandledFeaturesPath))
                    {
                        UnhandledFeaturesPath = importer.UnhandledFeaturesPath;
                    }
                    // A failed import is only logged; the unhandled features are still drawn.
                    if (res != ErrorStatus.OK )
                    {
                        log?.Print($"AdvancedWFSDrawer: Execute zwróciło {res}");
                    }
                    if (!string.IsNullOrEmpty(UnhandledFeaturesPath))
                    {
                        // The screen is refreshed so the imported objects show before the second
                        // pass. That pass uses its own fresh reader instead of the reader
                        // property.
                        doc.Editor.UpdateScreen();
                        var reader = new GML.GMLReader();
                        reader.Read(UnhandledFeaturesPath);
                        var d = new SimpleWFSDrawer() { reader = reader,log=log,Inverted=Inverted,Path=UnhandledFeaturesPath };
                        d.Draw();
                    }

                }
                else
                {
                    reader.Read(Path);
                    var d = new SimpleWFSDrawer() { reader = reader, log = log, Inverted = Inverted, Path = Path };
                    d.Draw();
                }
            }
        }

    }
}
