/*
 * The interactive WMS map command. It prompts for a base point and an opposite corner, rejecting
 * any point outside the service's bounding box, and downloads the map for that rectangle through
 * WMS_Map. It then inserts the raster at the rectangle's lower-left corner at drawing scale and
 * tags both the image and its definition with XData holding the request. Run drives the order:
 * Init, which must succeed, then evaluate, then Finalize in every case. WMS_Area_cmd overrides the
 * protected hooks askForParams, evaluate and extents, and insert leaves _img set for it.
 */
using System;
using System.Linq;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWMS
{
    public class WMS_Map_cmd : ZWGeo.ZWGeo_cmd
    {
        private const string commandName = "WMS_Map";
        /// <summary>
        /// Created in the constructor and reused for download, sizing and the request text.
        /// </summary>
        private WMS_Map _map;
        #region selected params
        private Point2d p1;
        private Point2d p2;
        #endregion
        /// <summary>
        /// Set by insert after a successful insertion; WMS_Area_cmd clips it.
        /// </summary>
        protected RasterImage _img;
        public override string cmdname()
        {
            return commandName;
        }
        public static void Run(WMS.WMS_SelectedParams wmsparams, string path)
        {
            if (!wmsparams.IsInitialized())
            {
                return;
            }

            WMS_Map_cmd cmd = new WMS_Map_cmd(wmsparams);
            // Must come before evaluate, because the raster file path is fixed from
            // MapLocalization on its first use.
            cmd.SetMapLocalization(path);
            if (cmd.Init() != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
            {
                cmd.Finalize();
                return;
            }
            cmd.evaluate();
            cmd.Finalize();
        }

        public void SetMapLocalization(string path)
        {
            _map.MapLocalization = path;
        }

        
        public WMS_Map_cmd(WMS.WMS_SelectedParams wmsparams)
        {
            _map = new WMS_Map(wmsparams);
            
        }

        public override ZwSoft.ZwCAD.Runtime.ErrorStatus Init()
        {
            ZwSoft.ZwCAD.Runtime.ErrorStatus ES = base.Init();
            if (ES != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
            {
                return ES;
            }
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }
        protected override ZwSoft.ZwCAD.Runtime.ErrorStatus askForParams()
        {

            ZwSoft.ZwCAD.Runtime.ErrorStatus ES = ZwSoft.ZwCAD.Runtime.ErrorStatus.NotInitializedYet;
            // Each loop re-prompts while the point lies outside the service box; a cancelled or
            // failed prompt returns at once.
            while (ES != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
            {
                ES = askForBasePoint();
                if (ES != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
                {
                    return ES;
                }
                ES = validateCorner(p1);
            }


            // The base point is fixed before the corner prompt, since CornerSelector is given p1.
            ES = ZwSoft.ZwCAD.Runtime.ErrorStatus.NotInitializedYet;
            while (ES != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
            {

                ES = askForCorner();
                if (ES != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
                {
                    return ES;
                }
                ES = validateCorner(p2);
            }
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        private ZwSoft.ZwCAD.Runtime.ErrorStatus validateCorner(ZwSoft.ZwCAD.Geometry.Point2d px)
        {
            // Only the service's box is checked; the picked point's X and Y are compared as given,
            // with no coordinate transformation.
            if (!_map._wmsparams.Contains(new System.Windows.Point(px.X, px.Y)))
            {
                ZWLibrary.ZWPrinter.Print(WMS_Text.Get("IDS_Map_cmd_pointoutside_warning"));
                WMS.BBox bbx = _map._wmsparams.Size();
                System.Windows.Point min = bbx.MinPoint;
                System.Windows.Point max = bbx.MaxPoint;
                // Prints the box as <minX minY;maxX maxY>.
                ZWLibrary.ZWPrinter.Print("<" + min.X.ToString() + " " + min.Y.ToString() + ";" + max.X.ToString() + " " + max.Y.ToString() + ">");
                return ZwSoft.ZwCAD.Runtime.ErrorStatus.PointOutsideBBox;
            }
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        private ZwSoft.ZwCAD.Runtime.ErrorStatus askForCorner()
        {
            try
            {
                ZwSoft.ZwCAD.Runtime.ErrorStatus ES;
                CornerSelector urp = new CornerSelector(WMS_Text.Get("IDS_Map_cmd_corner_prompt"), p1.As3D());
                ES = urp.Evaluate();
                if (ES != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
                {
                    return ES;
                }
                p2 = urp.Selected.As2D();
            }
            catch (Exception)
            {
                // Any exception while prompting becomes InvalidInput.
                return ZwSoft.ZwCAD.Runtime.ErrorStatus.InvalidInput;
            }
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        private ZwSoft.ZwCAD.Runtime.ErrorStatus askForBasePoint()
        {
            ZwSoft.ZwCAD.Runtime.ErrorStatus ES;
            PointSelector llp = new PointSelector(WMS_Text.Get("IDS_Map_cmd_base_prompt"));
            ES = llp.Evaluate();
            if (ES != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
            {
                return ES;
            }
            p1 = llp.Selected.As2D();
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        protected virtual ZwSoft.ZwCAD.Runtime.ErrorStatus evaluate()
        {
            try
            {
                ZwSoft.ZwCAD.Runtime.ErrorStatus ES = _map.DownLoad(extents());
                // The request is printed whether or not the download succeeded.
                ZWPrinter.Print(_map.Request);
                if (ES != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
                {
                    return ES;
                }
            }
            catch (SystemException err)
            {
                ZWPrinter.Print(err);
                return ZwSoft.ZwCAD.Runtime.ErrorStatus.Abort;
            }
            // Reached only when DownLoad returned OK; a file rejected here has already been
            // deleted by IsValidMap.
            if (_map.IsValidMap())
            {
                return insert(this._map.RasterPath);
            }
            ZWPrinter.NewLine();
            ZWPrinter.Print(WMS_Text.Get("IDS_falied_to_download_map"));
            ZWPrinter.NewLine();
            ZWPrinter.Print(_map.Error.Message);
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.NoDatabase;
        }

        /// <summary>
        /// inserts the raster image into the database
        /// </summary>
        /// <param name="rasterPath">The path of the raster image we have downloaded</param>
        /// <returns></returns>
        private ZwSoft.ZwCAD.Runtime.ErrorStatus insert(string rasterPath)
        {
            if (string.IsNullOrEmpty(rasterPath))
            {
                return ZwSoft.ZwCAD.Runtime.ErrorStatus.NullObjectPointer;
            }
            Raster raster = new Raster(rasterPath);

            //3.insert the raster image corresponding to points selected, and to the size given
            using (Transaction tr = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
            {
                try
                {
                    Extents2d ex = this.extents();
                    // Pixel size divided by pixels per unit gives the drawing size: 1000×500
                    // pixels at ratio 5 is 200×100 units, matching the picked rectangle.
                    double ic_width = _map.Width() / _map.scaleRatio();
                    double ic_height = _map.Height() / _map.scaleRatio();
                    Vector2d wh = new Vector2d(ic_width, ic_height);
                    // Inserted at the rectangle's minimum corner with that size.
                    _img = raster.Insert(ex.MinPoint, wh, tr);
                }
                catch (SystemException E)
                {
                    // Nothing was inserted, so there is no image to tag.
                    ZWPrinter.Print(E);
                    return ZwSoft.ZwCAD.Runtime.ErrorStatus.InvalidInput;
                }
                // Committed only when insertion succeeded; _img is then used outside the
                // transaction for the tags.
                tr.Commit();
            }

            // The same marker, the request text under ZWMS_Map_Marker.TAG, goes on the image and
            // on its definition object.
            XData.Save(_img.ObjectId, ZWMS_Map_Marker.CreateMarker(this._map.Request), ZWMS_Map_Marker.TAG);
            XData.Save(_img.ImageDefId, ZWMS_Map_Marker.CreateMarker(this._map.Request), ZWMS_Map_Marker.TAG);
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        protected virtual Extents2d extents()
        {
            // Normalizes the two picks so that min ≤ max whatever the order: p1 (10,5) and p2
            // (2,8) give (2,5)–(10,8).
            double minX, maxX;
            if (p1.X < p2.X)
            {
                minX = p1.X;
                maxX = p2.X;
            }
            else
            {
                minX = p2.X;
                maxX = p1.X;
            }
            double minY, maxY;
            if (p1.Y < p2.Y)
            {
                minY = p1.Y;
                maxY = p2.Y;
            }
            else
            {
                minY = p2.Y;
                maxY = p1.Y;
            }
            return new Extents2d(minX, minY, maxX, maxY);
        }
    }
}
