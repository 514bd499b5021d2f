/*
 * Wraps one GetEntity prompt that accepts curves only and keeps the picked id in Selected. Unlike
 * the block selector, a cancel comes back as ErrorStatus.Cancel rather than an exception, so
 * callers must check the status.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
    /// <summary>
    /// Asks for one curve.
    /// </summary>
    public class CurveSelector
    {
        private string _prompt;
        private string _invalidSelectionMessage;

        public ObjectId Selected { get; private set; }

        public CurveSelector(string prompt, string invalidSelectionMessage)
        {
            _prompt = prompt;
            _invalidSelectionMessage = invalidSelectionMessage;
        }

        public ErrorStatus Evaluate()
        {
            PromptEntityOptions o = new PromptEntityOptions(_prompt);
            o.SetRejectMessage(_invalidSelectionMessage);
            // With false, any class derived from Curve is accepted, such as lines, arcs, circles
            // and polylines; other picks get the reject message and the prompt is repeated.
            o.AddAllowedClass(typeof(Curve), false);
            PromptEntityResult r = Application.DocumentManager.MdiActiveDocument.Editor.GetEntity(o);
            if (r.Status == PromptStatus.Cancel)
                return ErrorStatus.Cancel;
            if (r.Status != PromptStatus.OK)
                return ErrorStatus.InvalidInput;
            // Selected changes only on OK.
            Selected = r.ObjectId;
            return ErrorStatus.OK;
        }
    }
}
