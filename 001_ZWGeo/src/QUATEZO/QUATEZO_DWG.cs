/*
 * Passes events from the drawing that is active at construction to the Mediator: selection
 * changes, object modifications and erasures. Each is forwarded only while
 * QUATEZO_Module_mem.IsDisabled is false. The finalizer unsubscribes from whichever document is
 * active when it runs, and it swallows any exception. Command end is subscribed but its handler
 * does nothing.
 */
using System;
using Microsoft.VisualBasic;


using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using AcadAp = ZwSoft.ZwCAD.ApplicationServices.Application;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;


namespace QUATEZO
{
	public class QUATEZO_DWG : QUATEZO_Mediable
	{
		public QUATEZO_DWG()
			: base()
		{
			Document doc = AcadAp.DocumentManager.MdiActiveDocument;

			Database db = doc.Database;
		    db.ObjectModified += OnObjectModified;
			db.ObjectErased += OnObjectErased;

            doc.CommandEnded += OnCommandEnded;
            doc.ImpliedSelectionChanged += OnSelectionChanged;
        }

		~QUATEZO_DWG()
		{
		    try
		    {
		        Document doc = AcadAp.DocumentManager.MdiActiveDocument;
		        Database db = doc.Database;
		        db.ObjectModified -= OnObjectModified;
		        db.ObjectErased -= OnObjectErased;

                doc.CommandEnded -= OnCommandEnded;
                doc.ImpliedSelectionChanged -= OnSelectionChanged;

            }
		    catch (System.Exception)
		    {
		    }
		}


        private void OnSelectionChanged(object sender, EventArgs e)
        {
            if (QUATEZO_Module_mem.IsDisabled)
                return;

	        // The selection is re-read from the active selection set rather than taken from the
	        // event arguments.
	        ObjectIdCollection ids = ZWLibrary.SSGet.GetActive();
			Mediator.OnObjectSelected(ids);
        }

		private void OnObjectModified(object sender, ObjectEventArgs e)
        {
            if (QUATEZO_Module_mem.IsDisabled)
                return;

	        DBObject obj = e.DBObject;
	        Mediator.OnObjectModified(obj);
        }

        private void OnCommandEnded(object sender, CommandEventArgs e)
        {
        }

        private void OnObjectErased(object sender, ObjectErasedEventArgs e)
        {
            if (QUATEZO_Module_mem.IsDisabled)
                return;
            
			// Only the ObjectId is forwarded, not the erased object itself.
			Mediator.OnObjectErased(e.DBObject.ObjectId);
        }
	}
}
