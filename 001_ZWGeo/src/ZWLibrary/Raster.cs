using System.IO;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    /// <summary>
    /// An image file to be inserted as a raster image.
    /// </summary>
    public class Raster
    {
        private string _path;

        public Raster(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Adds the image definition and an image with its lower left corner at the point, stretched
        /// to the size in drawing units.
        /// </summary>
        public RasterImage Insert(Point2d insertionPoint, Vector2d size, Transaction tr)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            ObjectId dictId = RasterImageDef.GetImageDictionary(db);
            if (dictId.IsNull)
                dictId = RasterImageDef.CreateImageDictionary(db);
            DBDictionary images = (DBDictionary)tr.GetObject(dictId, OpenMode.ForWrite);
            RasterImageDef def = new RasterImageDef() { SourceFileName = _path };
            def.Load();
            ObjectId defId = images.SetAt(Path.GetFileNameWithoutExtension(_path), def);
            tr.AddNewlyCreatedDBObject(def, true);

            RasterImage img = new RasterImage() { ImageDefId = defId };
            img.Orientation = new CoordinateSystem3d(insertionPoint.As3D(), new Vector3d(size.X, 0, 0), new Vector3d(0, size.Y, 0));
            ZWDrawer.Add(img, tr);
            return img;
        }
    }
}
