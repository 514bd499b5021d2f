using System;
using GIS;
using GIS.Utils;
using GML;
using ZWLibrary;

namespace ZWGIS
{
    /// <summary>
    /// Draws the features of a GML file through a WFS drawer.
    /// </summary>
    public class GML_Importer
    {
        private bool _withData;
        private GisImport_Log _log;
        private IWFSDrawer _drawer;

        /// <param name="withData">Whether the features' properties are read and attached.</param>
        public GML_Importer(bool withData, ref GisImport_Log log, bool flag, IWFSDrawer drawer)
        {
            _withData = withData;
            _log = log;
            _drawer = drawer;
        }

        public bool Inverted { get; set; }

        /// <summary>
        /// Reads the file and hands its features to the drawer; a failure is written to the log and
        /// the command line.
        /// </summary>
        public void Evaluate(string path)
        {
            try
            {
                _log.Print($"{DateTime.Now}: {path}");
                GMLReader reader = new GMLReader() { WithData = _withData };
                reader.Read(path);
                _drawer.reader = reader;
                _drawer.Path = path;
                _drawer.log = _log;
                _drawer.Inverted = Inverted;
                _drawer.Draw();
            }
            catch (Exception exc)
            {
                _log.Exception(exc);
                ZWPrinter.Print(exc);
            }
        }
    }
}
