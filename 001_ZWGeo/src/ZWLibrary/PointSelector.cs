/*
 * Wraps one GetPoint prompt on the active document's editor and stores the picked point in
 * Selected. Any status other than OK or Cancel returns InvalidInput and leaves Selected at its
 * last value.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
    /// <summary>
    /// Asks for a point; a cancel throws UserBreakError.
    /// </summary>
    public class PointSelector
    {
        private string _prompt;

        public Point3d Selected { get; private set; }

        public PointSelector(string prompt)
        {
            _prompt = prompt;
        }

        public ErrorStatus Evaluate()
        {
            PromptPointResult r = Application.DocumentManager.MdiActiveDocument.Editor.GetPoint(new PromptPointOptions(_prompt));
            if (r.Status == PromptStatus.Cancel)
                throw new UserBreakError();
            if (r.Status != PromptStatus.OK)
                return ErrorStatus.InvalidInput;
            Selected = r.Value;
            return ErrorStatus.OK;
        }
    }
}
