/*
 * Defines the CSSystem CAD command, which lets the user choose a coordinate reference system in a
 * dialog and makes it the active one. The static entry point creates the command and runs Init. It
 * calls Evaluate only when Init returns OK, and Finalize runs on both paths.
 */
using ZwSoft.ZwCAD.Runtime;
using GIS.CRC;
using Library;
using DotSpatial.Projections;

namespace ZWCSCalculator
{
    class SetActiveSystem_cmd : ZWGeo.ZWGeo_cmd
    {
        const string
            commandName = "CSSystem";

        ProjectionInfo
            _selectedSystem;

        public override string cmdname()
        {
            return commandName;
        }

        [CommandMethod(commandName)]
        static public void CSSetSystem()
        {
            SetActiveSystem_cmd cmd = new SetActiveSystem_cmd();
            if (cmd.Init() != ErrorStatus.OK)
            {
                cmd.Finalize();
                return;
            }

            cmd.Evaluate();
            
            cmd.Finalize();
        }

        /// <summary>
        /// Passing a system here presets the selection, so Evaluate can apply it without showing
        /// the dialog.
        /// </summary>
        public SetActiveSystem_cmd(ProjectionInfo sys = null) { _selectedSystem = sys; }

        ICRCSelector selector
        {
            // Each access builds a new selector and rereads the named projections file, handing it
            // the currently active CRS.
            get
            {
                return new CRCSelector_ByDlg(
                    new CSText(),
                    NamedProjections.Read(ZWGeo.ZWGeoApp.NamedProjectionsPath),
                    ZW_CRS.ActiveCRS.CRS);
            }
        }

        protected override ErrorStatus askForParams()
        {
            _selectedSystem = selector.Ask();
            // A null result from the dialog is reported as a non-OK status instead of OK.
            if (_selectedSystem == null)
                return ErrorStatus.UndefinedHatch;
            return ErrorStatus.OK;
        }
        public ErrorStatus Evaluate()
        {
            // With nothing selected, the active CRS is left unchanged and Canceled is returned.
            if (_selectedSystem == null)
                return ErrorStatus.Canceled;
            ZW_CRS.ActiveCRS.CRS = _selectedSystem;
            return ErrorStatus.OK;
        }
    }
}
