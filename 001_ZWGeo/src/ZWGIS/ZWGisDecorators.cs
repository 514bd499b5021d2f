using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Runs the added decorators, in order, over the same drawn ids.
    /// </summary>
    public class ZWGisDecorators
    {
        private ObjectIdCollection items;
        private List<ZWGisDecorator> decorators = new List<ZWGisDecorator>();

        public ZWGisDecorators(ObjectIdCollection items)
        {
            this.items = items;
        }

        /// <summary>
        /// Null stands for a decorator switched off in the options and is not added.
        /// </summary>
        public void Add(ZWGisDecorator decorator)
        {
            if (decorator != null)
                decorators.Add(decorator);
        }

        public void Evaluate()
        {
            decorators.ForEach(d => d.Evaluate(items));
        }
    }
}
