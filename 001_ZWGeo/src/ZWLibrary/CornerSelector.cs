/*
 * Wraps one GetCorner prompt, in which the editor stretches a rectangle from the base point while
 * the user picks the other corner, and stores that pick in Selected. Any status other than OK or
 * Cancel returns InvalidInput and leaves Selected unchanged.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
    /// <summary>
    /// Asks for the opposite corner of a rectangle from a base point; a cancel throws
    /// UserBreakError.
    /// </summary>
    public class CornerSelector
    {
        private string _prompt;
        private Point3d _basePoint;

        public Point3d Selected { get; private set; }

        public CornerSelector(string prompt, Point3d basePoint)
        {
            _prompt = prompt;
            _basePoint = basePoint;
        }

        public ErrorStatus Evaluate()
        {
            PromptPointResult r = Application.DocumentManager.MdiActiveDocument.Editor.GetCorner(new PromptCornerOptions(_prompt, _basePoint));
            if (r.Status == PromptStatus.Cancel)
                throw new UserBreakError();
            if (r.Status != PromptStatus.OK)
                return ErrorStatus.InvalidInput;
            Selected = r.Value;
            return ErrorStatus.OK;
        }
    }
}
