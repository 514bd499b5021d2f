using System;
using System.Collections.Generic;
using System.Linq;
using GIS.Utils;
using WMS;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    namespace WMS
    {
        /// <summary>
        /// Downloads the requested WMS map of the window (the parameters' Range) into the path and
        /// inserts it into the drawing in pieces no larger than the largest image size. The map has
        /// the resolution the parameters' image gives the window's longer side, as WMS_Map sizes it;
        /// each piece is downloaded, inserted and tagged as WMS_Map_cmd does it.
        /// </summary>
        public class ZWWMS_Importer
        {
            WMS_SelectedParams _parameters;
            string _path;
            List<int> _imageSizes;
            GisImport_Log _log;
            List<Extents2d> _pieces;
            int _pieceSize;

            public ZWWMS_Importer(WMS_SelectedParams parameters, string path, List<int> imageSizes, GisImport_Log log)
            {
                _parameters = parameters;
                // WMS_Map joins the folder and the file name directly.
                _path = path.EndsWith("\\") || path.EndsWith("/") ? path : path + "\\";
                _imageSizes = imageSizes;
                _log = log;
            }

            /// <summary>
            /// Splits the window into equal pieces, as few as keep each within the largest image size.
            /// </summary>
            public ErrorStatus Initialize()
            {
                _pieces = new List<Extents2d>();
                BBox r = _parameters.Range;
                if (!_parameters.IsInitialized() || r == null || _imageSizes.Count == 0)
                {
                    return ErrorStatus.NotInitializedYet;
                }
                double w = r.MaxPoint.X - r.MinPoint.X, h = r.MaxPoint.Y - r.MinPoint.Y;
                if (w <= 0 || h <= 0)
                {
                    return ErrorStatus.InvalidInput;
                }
                // Pixels per unit, taken from the longer side.
                double ratio = w > h ? _parameters.Image.W / w : _parameters.Image.H / h;
                int size = _imageSizes.Max();
                int columns = count(w * ratio, size), rows = count(h * ratio, size);
                double pw = w / columns, ph = h / rows;
                for (int row = 0; row < rows; row++)
                    for (int column = 0; column < columns; column++)
                        _pieces.Add(new Extents2d(r.MinPoint.X + column * pw, r.MinPoint.Y + row * ph, r.MinPoint.X + (column + 1) * pw, r.MinPoint.Y + (row + 1) * ph));
                _pieceSize = (int)Math.Round(Math.Max(pw, ph) * ratio);
                _log.Print(string.Format(ZWMS.WMS_Text.Get("IDS_WMSImport_Pieces"), _pieces.Count, (int)Math.Round(pw * ratio), (int)Math.Round(ph * ratio)));
                return ErrorStatus.OK;
            }

            static int count(double pixels, int size)
            {
                return Math.Max(1, (int)Math.Ceiling(pixels / size - 1e-9));
            }

            /// <summary>
            /// Stops at the first piece that is not inserted; the pieces before it stay.
            /// </summary>
            public void Evaluate()
            {
                foreach (Extents2d piece in _pieces)
                {
                    WMSImage image = WMSImageFactory.Create(_parameters.Image.Extension());
                    // WMS_Map gives the piece's longer side this size and the other side its share.
                    image.W = image.H = _pieceSize;
                    var p = new WMS_SelectedParams { Capabilities = _parameters.Capabilities, Layers = _parameters.Layers, Styles = _parameters.Styles, CRS = _parameters.CRS, Range = _parameters.Range, Image = image };
                    var cmd = new Piece(p, piece);
                    cmd.SetMapLocalization(_path);
                    ErrorStatus es = cmd.Import();
                    if (es != ErrorStatus.OK)
                    {
                        _log.Print(string.Format(ZWMS.WMS_Text.Get("IDS_WMSImport_Failed"), es));
                        return;
                    }
                }
            }

            class Piece : ZWMS.WMS_Map_cmd
            {
                Extents2d _extents;

                public Piece(WMS_SelectedParams parameters, Extents2d extents) : base(parameters)
                {
                    _extents = extents;
                }

                protected override Extents2d extents()
                {
                    return _extents;
                }

                public ErrorStatus Import()
                {
                    return evaluate();
                }
            }
        }
    }
}
