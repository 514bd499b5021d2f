using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    /// <summary>
    /// Places a table at a point asked on the command line; a cancel throws UserBreakError.
    /// </summary>
    public class TableJigMover
    {
        private Table _table;

        public string Message { get; set; }

        public double Scale { get; set; }

        public TableJigMover(Table table)
        {
            _table = table;
        }

        /// <summary>
        /// True when the table is placed.
        /// </summary>
        public bool Evaluate()
        {
            PromptPointResult r = Application.DocumentManager.MdiActiveDocument.Editor.GetPoint(new PromptPointOptions(Message));
            if (r.Status == PromptStatus.Cancel)
                throw new UserBreakError();
            if (r.Status != PromptStatus.OK)
                return false;
            _table.TransformBy(Matrix3d.Displacement(r.Value - _table.Position));
            return true;
        }
    }
}
