/*
 * Draws an aligned dimension as the marker between two points, styled so that only its text shows.
 * The text is a fixed prefix, the measured value and a suffix, built once in the constructor. On
 * first use the dimension style is looked up or created in the drawing's style table. It is then
 * cached for the life of this object. Draw and initStyle use the transaction that the caller puts
 * into tr.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGeo
{
    public class ZWGEO_Marker_Dimension : ZWGEO_Marker_Drawer
    {
        protected string StyleName { get; set; }
        private ZWGeo_Settings Settings { get; set; }

        public ZWGEO_Marker_Dimension(string styleName, ZWGeo_Settings settings)
        {
           
            StyleName = styleName;
            Settings = settings;
            // In dimension text "<>" stands for the measured length. With prefix "- " and suffix "
            // ", a 12.5 segment reads "- 12.5 ".
            ValueProvider = new Markers.FixedValueProvider(settings.FM_Prefix + "<>" + settings.FM_Suffix);
        }

        public override void Draw(Point3d sp, Point3d ep)
        {

            Database db = HostApplicationServices.WorkingDatabase;


            // Opens the current space for write on every call, so the dimension goes into model or
            // paper space, whichever is active.
            BlockTableRecord ms = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);

            // The midpoint puts the dimension line on the measured segment itself rather than
            // offset beside it.
            Point3d dimLinePoint = sp + (ep - sp) * 0.5;

            AlignedDimension ad = new AlignedDimension(sp, ep, dimLinePoint, ValueProvider.Get, styleId);

            ms.AppendEntity(ad);
            tr.AddNewlyCreatedDBObject(ad, true);
            Drawn = ad;

        }

        /// <summary>
        /// Cached style id for this drawer, filled on first access to styleId.
        /// </summary>
        ObjectId _style = ObjectId.Null;

        protected ObjectId styleId
        {
            get
            {
                if (_style.IsNull)
                    initStyle();

                return _style;
            }
        }

        /// <summary>
        /// An existing style with StyleName is reused as it is and none of the settings below are
        /// applied.
        /// </summary>
        private void initStyle()
        {
            Database db = HostApplicationServices.WorkingDatabase;

            DimStyleTable dimStyles = (DimStyleTable)tr.GetObject(db.DimStyleTableId, OpenMode.ForWrite);

            if (dimStyles.Has(StyleName))
            {

                _style = dimStyles[StyleName];

                return;
            }

            DimStyleTableRecord dimStyle = new DimStyleTableRecord();
            dimStyle.Name = StyleName;


            ZWGeo_Settings ZWsets = new ZWGeo_Current_Settings().GetSettings();
            QUATEZO.QUATEZO_Settings ATPsets = new QUATEZO.QUATEZO_Current_Settings().GetSettings();
            // Suppresses both extension lines and both dimension-line halves and removes the
            // arrowheads, so the text is the only visible part.
            dimStyle.Dimse1 = true;
            dimStyle.Dimse2 = true;
            dimStyle.Dimsd1 = true;
            dimStyle.Dimsd2 = true;

            dimStyle.Dimblks = "_NONE";
            dimStyle.Dimexo = 0.0;
            // Text aligned with the dimension line and placed above it. Dimtix keeps it between
            // the measured points even on short segments.
            dimStyle.Dimtih = false;
            dimStyle.Dimtoh = false;

            // Text height comes from the shared current settings, not from the settings passed to
            // the constructor.
            dimStyle.Dimtxt = ZWsets.FM_Height;
            dimStyle.Dimtad = 1;

            // Takes the first character of the QUATEZO decimal separator. Dimzin 0 keeps trailing
            // zeros up to Dimdec places.
            dimStyle.Dimdsep = ATPsets.DecimalSeparator[0];
            dimStyle.Dimzin = 0;
            dimStyle.Dimdec = ATPsets.DecimalPrecision;
            dimStyle.Dimtix = true;
            

            _style = dimStyles.Add(dimStyle);
            tr.AddNewlyCreatedDBObject(dimStyle, true);

        }
    }
}
