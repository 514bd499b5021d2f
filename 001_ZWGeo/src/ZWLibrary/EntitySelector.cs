/*
 * Wraps one GetEntity prompt with no class filter and keeps the picked id in Selected; the status
 * tells whether the user cancelled, the pick failed, or an entity was picked.
 */
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
    /// <summary>
    /// Asks for one entity of any kind.
    /// </summary>
    public class EntitySelector
    {
        private string _prompt;

        public ObjectId Selected { get; private set; }

        public EntitySelector(string prompt, string invalidSelectionMessage)
        {
            _prompt = prompt;
        }

        public ErrorStatus AskForEntity()
        {
            PromptEntityResult r = Application.DocumentManager.MdiActiveDocument.Editor.GetEntity(new PromptEntityOptions(_prompt));
            if (r.Status == PromptStatus.Cancel)
                return ErrorStatus.Cancel;
            if (r.Status != PromptStatus.OK)
                return ErrorStatus.InvalidInput;
            // Selected changes only on OK, so after a cancel it still holds any earlier pick.
            Selected = r.ObjectId;
            return ErrorStatus.OK;
        }
    }
}
