/*
 * Runs the CSMark command. The user picks a coordinate system from a dialog and types an x,y pair;
 * the point is then marked in the drawing and the view is centred on it. askForParams asks for the
 * system first and stores it in SelectedSystem, then asks for the coordinates and stores them in
 * _coords. The px property combines both into a Gis_Point with zero height, which Evaluate passes
 * to ZWCSMarker and then to zoom. The named projection list is read from file once and kept in a
 * static field shared by all instances.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CSCalculator;
using DotSpatial.Projections;
using GIS;
using GIS.CRC;
using GIS.Model;
using Library;
using ZWLibrary;
using ZWGeo;
using ZWGIS;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZW_CRS;

namespace ZWCSCalculator
{
    class CSMark_cmd : ZWGeo_cmd
    {
        private const String commandName = "CSMark";

        public override String cmdname() { return commandName; }



        /// <summary>
        /// Registered CAD command. Finalize runs both after a failed Init and after Evaluate, so
        /// any base cleanup happens on either path.
        /// </summary>
        [ZwSoft.ZwCAD.Runtime.CommandMethodAttribute("CSMark")]
        static public void CSMark()
        {
            var cmd = new CSMark_cmd();
            if (cmd.Init() != ErrorStatus.OK)
            {
                cmd.Finalize();
                return;
            }
            cmd.Evaluate();
            
            cmd.Finalize();
        }

        private void Evaluate()
        {
            if (!isInitialized()) {return;}
            ZWCSMarker marker = new ZWCSMarker(LocalProjections);
            marker.Mark(px);
            zoom(px);
        }

        private bool isInitialized()
        {
            if (!px.IsInitialized()) { return false; }
            return true;
        }

        /// <summary>
        /// The point holds coordinates in the system the user picked, so it is converted into the
        /// active CRS before the view is centred on it.
        /// </summary>
        private void zoom(Gis_Point px)
        {
            ProjectionInfo ourCRS = ActiveCRS.CRS;
            Point3d center;
            center = ZWPointConverter.Convert(Gis_PointToZWPoint.AsZWPoint(px), px.Projection, ourCRS);
            ZWLibrary.Zoom.Center(center);
        }

        /// <summary>
        /// The system is asked for once. The coordinate prompt repeats while the input cannot be
        /// parsed, and it ends on success or on a user break. The final return is reached only by a
        /// status other than these three.
        /// </summary>
        protected override ErrorStatus askForParams() 
        {
            ErrorStatus status = askForSystem();
            if (status != ErrorStatus.OK) {return status;}
            do
            {
                status = askForCoordinates();
                if (status == ErrorStatus.OK || status == ErrorStatus.UserBreak)
                {
                    return status;
                }

            } while (status == ErrorStatus.InvalidInput);

            return ErrorStatus.OK;
        }

        /// <summary>
        /// Stays null until a valid pair is read. While it is null, px returns default(Gis_Point).
        /// </summary>
        CSCoordinates _coords = null;
        private ErrorStatus askForCoordinates()
        {
            Editor editor = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            PromptStringOptions pStrOpts = new PromptStringOptions(CSText.Get("IDS_Mark_AskForCoordinates"));
            PromptResult pStrRes = editor.GetString(pStrOpts);
            // Any prompt status other than OK, cancel included, ends the command as a user break.
            if (pStrRes.Status != PromptStatus.OK)
            {
                return ErrorStatus.UserBreak;
            }

            // "500000.5,5600000" splits into two parts and is accepted. A third part is accepted
            // but never read, so "1,2,3" gives x = 1 and y = 2. One part or four parts are
            // rejected as invalid input.
            string[] values = pStrRes.StringResult.Split(',');
            if (values.Length == 2 || values.Length == 3)
            {
                double x, y;
                // The comma separates the values, so each is read with a dot as the decimal
                // separator whatever the system's culture.
                bool wasxread = double.TryParse(values[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x);
                if (!wasxread) { return ErrorStatus.InvalidInput; }
                bool wasyread = double.TryParse(values[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y);
                if (!wasyread) { return ErrorStatus.InvalidInput; }
                _coords = new CSCoordinates(x, y);
            }
            else
            {
                return ErrorStatus.InvalidInput;
            }

            return ErrorStatus.OK;
        }

        /// <summary>
        /// Static, so the file at NamedProjectionsPath is read only on first use and then shared by
        /// every later CSMark run.
        /// </summary>
        static Projections _namedProjections = null;
        private Projections LocalProjections
        {
            get
            {
                if (_namedProjections == null)
                {
                    _namedProjections = NamedProjections.Read(ZWGeoApp.NamedProjectionsPath);
                }
                return _namedProjections;
            }
        }

        /// <summary>
        /// A new dialog-based selector is built on each access from the named projections and the
        /// active CRS.
        /// </summary>
        private ICRCSelector selector
        {
            get
            {
                ITextProvider text = new CSText();
                return new CRCSelector_ByDlg(text, LocalProjections, ActiveCRS.CRS, text.get("IDS_CRC_Select_button"));
            }
        }

        private ProjectionInfo SelectedSystem;

        private ErrorStatus askForSystem()
        {
            SelectedSystem = selector.Ask();
            // A null answer ends the command as a user break before any coordinates are asked for.
            if (SelectedSystem == null) { return ErrorStatus.UserBreak; }
            return ErrorStatus.OK;
        }

        private Gis_Point px
        {
            get
            {
                if (_coords == null)
                {
                    return default(Gis_Point);
                }

                // Z is fixed at 0, and the point carries the selected projection, which zoom uses
                // as the source system.
                return new Gis_Point(_coords.X, _coords.Y, 0,SelectedSystem);
            }
        }
    }
}
