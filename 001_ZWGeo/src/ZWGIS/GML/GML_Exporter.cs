using System;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    namespace GML
    {
        /// <summary>
        /// Writes the items and their data to a GML file.
        /// </summary>
        public class GML_Exporter
        {
            public string Path { get; set; }
            public ObjectIdCollection Items { get; set; }
            public Transaction tr;

            /// <summary>
            /// True when every item is of a type that can carry data; reads through the open
            /// transaction.
            /// </summary>
            public bool AllItemsAreValid()
            {
                return Items.Cast<ObjectId>().All(ShpEntityFactory.ValidateType);
            }

            public void Evaluate()
            {
                throw new NotImplementedException("[gis] GML_Exporter.Evaluate");
            }
        }
    }
}
