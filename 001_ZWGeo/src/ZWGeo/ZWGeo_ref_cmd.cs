/*
 * Base for commands that work on one block reference held in _refId. askForBlock keeps an id
 * already set, for example through BaseRef. Otherwise it takes a single pre-selected block
 * reference, or else prompts with BlockSelector.
 */
using Library;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using ZWGeo.Markers;
using ZWLibrary;

namespace ZWGeo
{
    public abstract class ZWGeo_ref_cmd : ZWGeo_cmd
    {
        protected ObjectId _refId;
        public ObjectId BaseRef
        {
            get
            {
                return _refId;
            }
            set
            {
                this._refId = value;
            }
        }
        protected ZwSoft.ZwCAD.Runtime.ErrorStatus askForBlock(string prompt)
        {
            if (_refId.IsValid)
            {
                return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
            }
            var selected = ZWLibrary.SSGet.GetActive();
            if (selected != null)
            {
                // A pre-selection is taken only when it holds exactly one block reference;
                // otherwise the user is prompted.
                if (selected.Count == 1)
                {
                    bool isBlock;
                    // This transaction only tests the type, and it is disposed without a commit.
                    using (Transaction tr = selected[0].Database.TransactionManager.StartTransaction())
                        isBlock = tr.GetObject(selected[0], OpenMode.ForRead) is BlockReference;
                    if (isBlock)
                    {
                        _refId = selected[0];
                        // The pre-selection is cleared once it has been taken.
                        SSGet.ClearSelection();
                        return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
                    }
                }
            }
            ZWLibrary.BlockSelector blksel = new ZWLibrary.BlockSelector(prompt, ZWGeo_Txt.Get("IDS_AddToBlock_OnlyBlockIsValidForThisOperation"));
            ZwSoft.ZwCAD.Runtime.ErrorStatus rc = blksel.Evaluate();
            // The selector's result is stored even when rc is not OK, so callers must check rc
            // before using _refId.
            _refId = blksel.Selected;
            return rc;
        }
    }
}
