/*
 * Ordered list of layers that also serves as the LAYERS request parameter. The string indexer and
 * Select look layers up by Title, but Value and Names use Name. A selection made by titles, as
 * GetLayers returns them from the tree, is therefore sent as names. GetStyles and Size run over
 * every layer in list order.
 */
using System.Collections.Generic;

namespace WMS
{
    public class WMSLayers : WMSParam
    {
        public int Count
        {
            get { return _layers.Count; }
        }

        public WMSLayer this[int key]
        {
            get
            {
                return _layers[key];
            }

            set { _layers[key] = value; }
        }

        /// <summary>
        /// Compares Title with the key, ignoring case, and returns the first match. When nothing
        /// matches it throws KeyNotFoundException.
        /// </summary>
        public WMSLayer this[string key]
        {
            get
            {
                foreach (var l in _layers)
                {
                    if (l.Title.Equals(key, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        return l;
                    }
                }

                throw new KeyNotFoundException();
            }
        }

        public void Add(WMSLayer layer)
        {
            _layers.Add(layer);
        }

        public WMSLayers()
        {
            _layers = new List<WMSLayer>();
        }

        public WMSLayers(WMSLayer l)
        {
            _layers = new List<WMSLayer>();
            _layers.Add(l);
        }

        public override string Label()
        {
            return "LAYERS";
        }

        /// <summary>
        /// Joins names with commas: layers named a and b give "a,b". The loop appends each later
        /// layer through its ToString, which returns Name. An empty list gives "".
        /// </summary>
        public override string Value()
        {
            string r = "";
            if(_layers == null)
            {
                return r;
            }

            if(_layers.Count == 0)
            {
                return r;
            }

            r = _layers[0].Name;
            for(int i = 1; i < _layers.Count; i++)
            {
                r = r + "," + _layers[i];
            }

            return r;
        }

        /// <summary>
        /// Collects all layers' styles into a new list in layer order, duplicates kept. A layer
        /// with several styles adds them all, so the count can differ from the layer count.
        /// </summary>
        public WMSStyles GetStyles()
        {
            WMSStyles ss = new WMSStyles();
            foreach (WMSLayer l in _layers)
            {
                ss.Add(l.Styles);
            }

            return ss;
        }

        /// <summary>
        /// Builds a new collection in the order of the given titles. A single unknown title throws
        /// KeyNotFoundException, and a repeated title adds its layer twice.
        /// </summary>
        public WMSLayers Select(List<string> selLayers)
        {
            WMSLayers ss = new WMSLayers();
            foreach (string sl in selLayers)
            {
                ss.Add(this[sl]);
            }

            return ss;
        }

        public List<string> Names
        {
            get
            {
                List<string> n = new List<string>();
                for (int i = 0; i < _layers.Count; i++)
                {
                    n.Add(_layers[i].Name);
                }

                return n;
            }
        }

        /// <summary>
        /// The area the layers cover in the coordinate system: the box around their boxes in it.
        /// Throws KeyNotFoundException when no layer has a box in it.
        /// </summary>
        public (System.Windows.Point Min, System.Windows.Point Max) Size(string crs)
        {
            // Boxes (0,0)-(10,5) and (-2,3)-(8,9) give (-2,0)-(10,9). Layers with no box in crs
            // are passed over. The lookup ignores case through the dictionary's comparer.
            BBox r = null;
            foreach (WMSLayer l in _layers)
            {
                if (l.BoundingBoxes.TryGetValue(crs, out BBox b))
                {
                    r = r == null ? b : new BBox(System.Math.Min(r.MinPoint.X, b.MinPoint.X), System.Math.Min(r.MinPoint.Y, b.MinPoint.Y),
                                                 System.Math.Max(r.MaxPoint.X, b.MaxPoint.X), System.Math.Max(r.MaxPoint.Y, b.MaxPoint.Y));
                }
            }

            if (r == null)
            {
                throw new KeyNotFoundException();
            }

            return (r.MinPoint, r.MaxPoint);
        }

        private List<WMSLayer> _layers;
    }
}
