/*
 * A WMS map command that takes its area from a selected curve instead of two corners. The download
 * window is the curve's geometric extents. After the base command downloads and inserts the
 * raster, the image is clipped to the curve's vertices. askForParams replaces the corner prompts
 * with the curve prompt, extents() replaces the corner rectangle, and evaluate chains the base
 * download and insert with the clip, which depends on _img having been set by the base insert.
 */
using System;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWMS
{
    class WMS_Area_cmd : WMS_Map_cmd
    {
        private const string commandName = "WMS_Area";
        /// <summary>
        /// Set by askForArea; read by extents() and clipCoords().
        /// </summary>
        private ObjectId selCurve;

        public override string cmdname()
        {
            return commandName;
        }
        public WMS_Area_cmd(WMS.WMS_SelectedParams wmsparams)
            : base(wmsparams)
        {
        
        }

        /// <summary>
        /// Hides the base Run with new so that this subclass is built. The steps match the base:
        /// check params, set the output folder, Init, evaluate, Finalize, with Finalize also called
        /// when Init fails.
        /// </summary>
        public new static void Run(WMS.WMS_SelectedParams wmsparams, string path)
        {
            if (!wmsparams.IsInitialized())
            {
                return;
            }

            WMS_Area_cmd cmd = new WMS_Area_cmd(wmsparams);
            cmd.SetMapLocalization(path);
            if (cmd.Init() != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
            {
                cmd.Finalize();
                return;
            }
            cmd.evaluate();
            cmd.Finalize();
        }

        protected override ZwSoft.ZwCAD.Runtime.ErrorStatus askForParams()
        {
            ZwSoft.ZwCAD.Runtime.ErrorStatus ES = askForArea();
            if (ES != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
            {
                return ES;
            }
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        private ZwSoft.ZwCAD.Runtime.ErrorStatus askForArea()
        {
            try
            {
                CurveSelector area = new CurveSelector(WMS_Text.Get("IDS_Area_cmd_askForBoundary_promp"), WMS_Text.Get("IDS_Area_cmd_askForBoundary_invalidSelection"));
                ZwSoft.ZwCAD.Runtime.ErrorStatus EVS = area.Evaluate();
                if (EVS != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
                {
                    return EVS;
                }
                selCurve = area.Selected;
            }
            catch (SystemException ex)
            {
                ZWPrinter.Print(ex);
                // Any system exception during selection is printed and reported as InvalidInput.
                return ZwSoft.ZwCAD.Runtime.ErrorStatus.InvalidInput;
            }
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        protected override ZwSoft.ZwCAD.Runtime.ErrorStatus evaluate()
        {
            ZwSoft.ZwCAD.Runtime.ErrorStatus ES = base.evaluate();
            if (ES != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
            {
                return ES;
            }
            // Runs only after the base evaluate returned OK, which is where _img gets set; the
            // clip result is not checked.
            clipImage();
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        private ZwSoft.ZwCAD.Runtime.ErrorStatus clipImage()
        {
            using (Transaction tr = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
            {
                RasterImage img = tr.GetObject(_img.ObjectId, OpenMode.ForWrite) as RasterImage;
                img.SetClipBoundary(ClipBoundaryType.Poly, clipCoords(tr));
                img.IsClipped = true;
                tr.Commit();
            }
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        private Point2dCollection clipCoords(Transaction tr)
        {
            RasterImage img = tr.GetObject(_img.ObjectId, OpenMode.ForWrite) as RasterImage;
            // Inverting pixel-to-model maps the curve's model-space vertices into the image's
            // pixel coordinates for the clip boundary.
            Matrix3d modelToPixel = img.PixelToModelTransform.Inverse();
            // Assumes the selected curve is a Polyline; the as cast gives null for other types.
            Polyline polyline = tr.GetObject(selCurve, OpenMode.ForRead) as Polyline;
            Point3dCollection sourcePoints = polyline.Coordinates3d();
            Point2dCollection targetPoints = new Point2dCollection();
            Plane plane = new Plane();
            foreach (Point3d p in sourcePoints)
            {
                Point3d p3 = p.TransformBy(modelToPixel);
                // A default Plane is the XY plane, so the conversion keeps the X and Y of the
                // pixel point.
                Point2d p2 = p3.Convert2d(plane);
                targetPoints.Add(p2);
            }
            return targetPoints;
        }
        protected override Extents2d extents()
        {
            Extents2d ex;
            using (Transaction tr = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
            {
                Entity ent = tr.GetObject(selCurve, OpenMode.ForRead) as Entity;
                Extents3d ex3 = ent.GeomExtents;
                // Only the X and Y of the curve's bounding box are used as the download window.
                ex = new Extents2d(ex3.MinPoint.As2D(), ex3.MaxPoint.As2D());
                tr.Commit();
            }
            return ex;
        }
    }
}
