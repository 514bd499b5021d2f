using System;
using ZwSoft.ZwCAD.DatabaseServices;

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

        public void Insert(ObjectIdCollection items)
        {
            throw new NotImplementedException("[quatezo] QUATEZO_Mediator.Insert");
        }

        public void Modify(string entityHandle, string parameter, string value)
        {
            throw new NotImplementedException("[quatezo] QUATEZO_Mediator.Modify");
        }

        public void SelectEntity(string entityHandle)
        {
            throw new NotImplementedException("[quatezo] QUATEZO_Mediator.SelectEntity");
        }

        public void OnObjectSelected(ObjectIdCollection ids)
        {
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
