/*
 * Wraps one GetEntity prompt on the active document's editor that accepts only block references
 * and keeps the picked id in Selected. Any status other than OK or Cancel returns InvalidInput,
 * and Selected changes only on OK.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
    /// <summary>
    /// Asks for one block reference; a cancel throws UserBreakError.
    /// </summary>
    public class BlockSelector
    {
        private string _prompt;
        private string _invalidSelectionMessage;

        public ObjectId Selected { get; private set; }

        public BlockSelector(string prompt, string invalidSelectionMessage)
        {
            _prompt = prompt;
            _invalidSelectionMessage = invalidSelectionMessage;
        }

        public ErrorStatus Evaluate()
        {
            PromptEntityOptions o = new PromptEntityOptions(_prompt);
            o.SetRejectMessage(_invalidSelectionMessage);
            // The true flag asks for an exact class match, so only BlockReference itself is
            // accepted and not types derived from it.
            o.AddAllowedClass(typeof(BlockReference), true);
            PromptEntityResult r = Application.DocumentManager.MdiActiveDocument.Editor.GetEntity(o);
            if (r.Status == PromptStatus.Cancel)
                throw new UserBreakError();
            if (r.Status != PromptStatus.OK)
                return ErrorStatus.InvalidInput;
            Selected = r.ObjectId;
            return ErrorStatus.OK;
        }
    }
}
