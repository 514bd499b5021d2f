using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;
using Application = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace QUATEZO
{
    /// <summary>
    /// Passes drawing events to the palette and palette edits to the drawing.
    /// </summary>
    public class QUATEZO_Mediator
    {
        private QUATEZOPalette _palette;

        public QUATEZO_Mediator()
        {
            _palette = new QUATEZOPalette();
            _palette.Mediator = this;
        }

        public void Start()
        {
            _palette.Start();
        }

        /// <summary>
        /// Blocks, polylines, points and groups get their rows; other objects are passed over.
        /// </summary>
        public void Insert(ObjectIdCollection items)
        {
            if (items == null)
                return;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in items)
                {
                    DBObject obj = tr.GetObject(id, OpenMode.ForRead);
                    if (obj is BlockReference)
                        _palette.Insert((BlockReference)obj);
                    else if (obj is Polyline)
                        _palette.Insert((Polyline)obj);
                    else if (obj is DBPoint)
                        _palette.Insert((DBPoint)obj);
                    else if (obj is Group)
                        _palette.Insert((Group)obj);
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// The drawing's change comes back through OnObjectModified; failures are printed.
        /// </summary>
        public void Modify(string entityHandle, string parameter, string value)
        {
            try
            {
                new QUATEZO_EntityModificator(entityHandle).Modify(parameter, value);
            }
            catch (Exception ex)
            {
                ZWPrinter.Print(ex);
            }
        }

        /// <summary>
        /// Makes the entity the drawing's pick set, which the host shows highlighted.
        /// </summary>
        public void SelectEntity(string entityHandle)
        {
            ObjectId[] ids = { new QUATEZO_EntityModificator(entityHandle).Id };
            Application.DocumentManager.MdiActiveDocument.Editor.SetImpliedSelection(ids);
        }

        public void OnObjectSelected(ObjectIdCollection ids)
        {
            Insert(ids);
            _palette.Select(ids);
        }

        public void OnObjectModified(DBObject obj)
        {
            _palette.Update(obj);
        }

        public void OnObjectErased(ObjectId id)
        {
            _palette.Remove(id);
        }
    }
}
