using System.Collections.Generic;
using System.Linq;

namespace GIS
{
    /// <summary>
    /// Named EPSG projections in file order.
    /// </summary>
    public class Projections
    {
        Dictionary<string, int> _codes = new Dictionary<string, int>();

        internal void Add(string name, int epsgCode)
        {
            _codes[name] = epsgCode;
        }

        public int Count
        {
            get { return _codes.Count; }
        }

        /// <summary>
        /// EPSG code of a listed name.
        /// </summary>
        public int Code(string name)
        {
            return _codes[name];
        }

        public List<string> Names
        {
            get { return _codes.Keys.ToList(); }
        }
    }
}
