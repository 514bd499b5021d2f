/*
 * Draws a marker as multiline text centered between two points. Draw places the text at the
 * midpoint, rotated along the segment in the current user coordinate system and optionally turned
 * by half a turn. It takes the contents from the value provider and the height from the settings
 * or the text style. It then adds the text to the current space through the inherited transaction
 * and stores it in Drawn.
 */
using Library;
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using ZWGeo.Markers;

namespace ZWGeo
{
    public class ZWGEO_Marker_MText : ZWGEO_Marker_Drawer
    {
        protected MarkerOptions Settings;
        public ZWGEO_Marker_MText(MarkerOptions Settings):base()
        {
            this.Settings = Settings;
            this.ValueProvider = Settings.Value;
        }
        protected string StyleName { get { return Settings.TextStyle; } }
        public override void Initialize()
        {
        }
        /// <summary>
        /// Looks up or creates the style on every access, inside the inherited transaction tr.
        /// </summary>
        private ObjectId TextStyleId { get { return ZWLibrary.TextStyles.GetOrCreate(StyleName, tr); } }
        public override void Draw(Point3d sp, Point3d ep)
        {
            try
            {
                Database db = HostApplicationServices.WorkingDatabase;
                BlockTableRecord btr = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                // For sp (0,0,0) and ep (10,4,0), the midpoint is (5,2,0).
                Point3d center = sp + (ep - sp) * 0.5;
                MText text = new MText();
                text.TextStyleId = TextStyleId;
                text.Location = center;
                text.Attachment = AttachmentPoint.MiddleCenter;
                text.BackgroundFill = true;
                text.BackgroundScaleFactor = 1;
                text.Contents = ValueProvider.Get;
                
                TextStyleTableRecord textStyleRecord = (TextStyleTableRecord)tr.GetObject(TextStyleId, OpenMode.ForRead);

                // A size at or below 1e-7 counts as unset and falls back to the style's height.
                if (Settings.TextSize > 0.0000001)
                {
                    text.TextHeight = Settings.TextSize;
                }
                else
                {
                    text.TextHeight = textStyleRecord.TextSize;
                }
                Matrix3d matrix = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;

                text.Rotation = ZWLibrary.AngleCalculator.ComputeAngle(sp, ep, Vector3d.XAxis, matrix);
                if(Settings.Rotate)
                {
                    text.Rotation += Math.PI;
                }
                btr.AppendEntity(text);
                this.tr.AddNewlyCreatedDBObject(text, true);
                Drawn = text;
            }
            catch (SystemException e)
            {
                // The error is printed and swallowed, so Drawn keeps its previous value when the
                // failure comes before it is set.
                ZWLibrary.ZWPrinter.Print(e);
            }
        }
    }
}
