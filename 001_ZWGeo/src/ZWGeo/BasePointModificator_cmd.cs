/*
 * Runs the PunktBazowyBloku command. Run builds the command object, and only if Init returns OK
 * does it evaluate and finalize it. askForParams asks for a block and then a point, and stops at
 * the first status other than OK. Evaluate passes the chosen reference id and point to
 * BasePointModificator, which makes the change.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZWLibrary;
using ZwSoft.ZwCAD.Geometry;

namespace ZWGeo
{
    public class BasePointModificator_cmd : ZWGeo_ref_cmd
    {
        private Point3d _newOrigin;

        /// <summary>
        /// UsePickSet lets the command use objects already selected when it starts.
        /// </summary>
        [ZwSoft.ZwCAD.Runtime.CommandMethod("PunktBazowyBloku", ZwSoft.ZwCAD.Runtime.CommandFlags.UsePickSet)]
        public static void Run()
        {
            try
            {
                BasePointModificator_cmd comm = new BasePointModificator_cmd();

                //pobranie danych
                if (comm.Init() != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
                    return;

                //wykonanie czynności
                comm.Evaluate();
                comm.Finalize();
            }
            catch (System.Exception ex)
            {
                // A user break ends the command quietly; any other error is printed.
                if (ex is UserBreakError)
                    return;

                ZWPrinter.Print(ex);
            }
        }

        internal void Evaluate()
        {
            if (!IsInitialized())
                return;

            BasePointModificator modificator = new BasePointModificator() { Reference = _refId, NewOrigin = _newOrigin };

            modificator.Evaluate();
        }

        protected override ZwSoft.ZwCAD.Runtime.ErrorStatus askForParams()
        {
            ZwSoft.ZwCAD.Runtime.ErrorStatus rc = askForBlock(ZWGeo_Txt.Get("IDS_ResetBasePoint_SelectBlockPrompt"));
            if (rc != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
                return rc;

            rc = askForBasePoint(ZWGeo_Txt.Get("IDS_ResetBasePoint_PromptForPoint"));
            if (rc != ZwSoft.ZwCAD.Runtime.ErrorStatus.OK)
                return rc;

            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        /// <summary>
        /// Always returns OK; the point is whatever PointSelector.Selected holds after Evaluate.
        /// </summary>
        private ZwSoft.ZwCAD.Runtime.ErrorStatus askForBasePoint(string prompt)
        {
            PointSelector ps = new PointSelector(prompt);
            ps.Evaluate();

            _newOrigin = ps.Selected;

            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }

        private bool IsInitialized()
        {
            if (!_refId.IsValid)
                return false;

            if (_newOrigin == null)
                return false;

            return true;
        }
    }
}
