/*
 * Base for ZWGeo commands that checks the license and sets the help file and topic. The
 * constructor shows the no-license message when the license is inactive. Init checks again and
 * returns ApplicationError before any setup. Otherwise it sets an undo mark and asks subclasses
 * for parameters through askForParams. Finalize closes the undo mark.
 */
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZWLibrary;
using ZwSoft.ZwCAD.Internal;

namespace ZWGeo
{
    public abstract class ZWGeo_cmd : Cmd
    {
        protected ZWGeo_cmd()
        {


            if (!new ZWGeo_License().IsActive())
            {
                NoLicense.Run();
                return;
            }

        }


        public override ErrorStatus Init()
        {

            if (!new ZWGeo_License().IsActive())
                return ErrorStatus.ApplicationError;

            base.Init();
            // Opens an undo group that Finalize closes with SetUndoMark(false). A subclass that
            // fails in askForParams returns with the mark still open.
            Utils.SetUndoMark(true);

            ErrorStatus result = askForParams();
            if (result != ErrorStatus.OK)
                return result;

            return ErrorStatus.OK;
        }

        protected virtual ErrorStatus askForParams()
        {
            return ErrorStatus.OK;
        }

        protected virtual void Finalize()
        {
            Utils.SetUndoMark(false);

        }

        public override string helppath()
        {
            return ZWGeoApp.Path() + "Help.chm";
        }

        public override string helpID()
        {
            // The help topic is looked up by command name in help.cfg, and an empty string comes
            // back when the name is not listed.
            return ZWGeo_HelpCFG.Get(cmdname());
        }
    }
}
