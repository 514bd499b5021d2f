/*
 * Wraps the editor's selection calls. Instance methods prompt with an optional message and replace
 * Items with the result. The static methods read the whole drawing or the pick set, returning null
 * when the editor reports a status other than OK, or they set and clear the pick set. Each call
 * uses the document that is active when it runs.
 */
using System.Linq;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZWLibrary
{
    /// <summary>
    /// Selection sets of the active document: asked, implied (pick set) or the whole drawing.
    /// </summary>
    public class SSGet
    {
        public enum Result { OK, Cancel }

        private string _prompt;

        /// <summary>
        /// Starts empty and is replaced, not added to, by each successful ask; a failed ask keeps
        /// the previous ids.
        /// </summary>
        public ObjectIdCollection Items { get; private set; } = new ObjectIdCollection();

        public SSGet()
        {
        }

        public SSGet(string prompt)
        {
            _prompt = prompt;
        }

        /// <summary>
        /// Asks for entities and keeps only the lines and polylines.
        /// </summary>
        public PromptStatus AskForAnyLine()
        {
            PromptSelectionResult r = ask();
            // The status is passed on unchanged, so the caller can tell a cancel from an error.
            if (r.Status != PromptStatus.OK)
                return r.Status;
            Items = new ObjectIdCollection();
            using (Transaction tr = Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in r.Value.GetObjectIds())
                {
                    // Objects are opened only to test their type, so the transaction is committed
                    // with no changes.
                    DBObject o = tr.GetObject(id, OpenMode.ForRead);
                    // Polyline here is the lightweight polyline class; 2D and 3D polylines, arcs
                    // and other curves are left out.
                    if (o is Line || o is Polyline)
                        Items.Add(id);
                }
                tr.Commit();
            }
            return PromptStatus.OK;
        }

        public Result AskForAnyEntities()
        {
            PromptSelectionResult r = ask();
            // Cancel stands for every status other than OK, including errors.
            if (r.Status != PromptStatus.OK)
                return Result.Cancel;
            Items = new ObjectIdCollection(r.Value.GetObjectIds());
            return Result.OK;
        }

        private PromptSelectionResult ask()
        {
            PromptSelectionOptions o = new PromptSelectionOptions();
            // Without a prompt, the editor shows its own default message.
            if (_prompt != null)
                o.MessageForAdding = _prompt;
            return editor.GetSelection(o);
        }

        /// <summary>
        /// Null when the user cancels.
        /// </summary>
        public static ObjectIdCollection Select(string prompt)
        {
            SSGet s = new SSGet(prompt);
            if (s.AskForAnyEntities() != Result.OK)
                return null;
            return s.Items;
        }

        /// <summary>
        /// Every entity of the drawing; null when there is none.
        /// </summary>
        public static ObjectIdCollection All()
        {
            return ids(editor.SelectAll());
        }

        /// <summary>
        /// The pick set; null when nothing is picked.
        /// </summary>
        public static ObjectIdCollection GetActive()
        {
            return ids(editor.SelectImplied());
        }

        public static void SetSelected(ObjectIdCollection ids)
        {
            // The collection is copied into the ObjectId array that the editor takes.
            editor.SetImpliedSelection(ids.Cast<ObjectId>().ToArray());
        }

        public static void ClearSelection()
        {
            // An empty array clears the pick set.
            editor.SetImpliedSelection(new ObjectId[0]);
        }

        private static ObjectIdCollection ids(PromptSelectionResult r)
        {
            // A status other than OK, such as from an empty drawing or an empty pick set, gives
            // null rather than an empty collection.
            if (r.Status != PromptStatus.OK)
                return null;
            return new ObjectIdCollection(r.Value.GetObjectIds());
        }

        private static Editor editor
        {
            // Read on each use, so the static methods follow whichever document is active.
            get { return Application.DocumentManager.MdiActiveDocument.Editor; }
        }
    }
}
