/*
 * Holds a single static mediator for the module. Initialize creates it, and Start and Insert
 * forward to it only once it exists, so calls made before Initialize do nothing. QUATEZO_Mediable
 * gives other objects a settable mediator reference.
 */
using System.Windows.Forms;

using ZwWinForms=ZwSoft.ZwCAD.Windows;

using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;

using ZWLibrary;
using ZWGIS;
using ZWGeo;

namespace QUATEZO
{
    public class QUATEZO_Module
    {
        /// <summary>
        /// Public and settable, so replacing it redirects every later Start and Insert call.
        /// </summary>
        public static QUATEZO_Mediator mediator {get;set;}
        public static void Initialize()
        {
            mediator=new QUATEZO_Mediator();
            
        }
        public static void Start()
        {
            if(mediator!=null)
                mediator.Start();
        }

        internal static void Insert(ZwSoft.ZwCAD.DatabaseServices.ObjectIdCollection items)
        {
            if(mediator!=null)
                mediator.Insert(items);
        }
    }
    public class QUATEZO_Mediable
    {
        private QUATEZO_Mediator _mediator;
        public QUATEZO_Mediator Mediator{
            get{return _mediator;}
            set{_mediator=value;}
        }
    }
}
