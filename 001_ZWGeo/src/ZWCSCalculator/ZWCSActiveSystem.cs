/*
 * Persists the drawing's current coordinate system as XData on the model space block record. It is
 * stored under the CSCalculator application name as its ToString text and rebuilt through
 * CSSystemFactory.FromText, so the two must round-trip.
 */
namespace ZWCSCalculator
{
    using ZWLibrary;
    using ZwSoft.ZwCAD.ApplicationServices;
    using ZwSoft.ZwCAD.DatabaseServices;
    using CSCalculator;
    class ZWCSActiveSystem
    {
        static string _LABEL = "CSCalculator";
        internal static CSSystem Get()
        {
            // No XData, or XData with no value after the name, yields CSNullSystem instead of
            // null.
            ResultBuffer rb = XData.Get(ID, _LABEL);
            if (rb == null)
            {
                return new CSNullSystem();
            }
            ResultBufferEnumerator rbenum = rb.GetEnumerator();
            rbenum.MoveNext(); //over application name
            if (!rbenum.MoveNext()) //over label
            {
                return new CSNullSystem();
            }
            return CSSystemFactory.FromText(rbenum.Current.Value.ToString());
        }

        internal static void Save(CSSystem system)
        {
            // A null system is ignored, so any existing XData stays.
            if (system == null)
            {
                return;
            }
            ResultBuffer rb = new ResultBuffer();
            // The application name comes first, then the text, which is the layout Get walks with
            // its two MoveNext calls.
            rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, _LABEL));
            rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, system.ToString()));
            XData.Save(ID, rb,_LABEL);
        }


        public static ObjectId ID
        {
            get
            {
                // Needs an open active document. The transaction only reads, and the returned
                // ObjectId stays valid after it ends.
                Document doc = Application.DocumentManager.MdiActiveDocument;
                Database db = doc.Database;
                ObjectId modelSpaceId;
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    using (BlockTable table = db.BlockTableId.GetObject(OpenMode.ForRead) as BlockTable)
                    {
                        using (BlockTableRecord btr = table[BlockTableRecord.ModelSpace].GetObject(OpenMode.ForRead) as BlockTableRecord)
                        {
                            modelSpaceId = btr.ObjectId;
                        }
                    }
                }
                return modelSpaceId;
            }
        }
    }
}
