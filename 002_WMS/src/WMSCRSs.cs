/*
 * Ordered list of the coordinate systems a server offers. The capabilities reader fills it and a
 * combo box shows it. Entries are identified by their Value, for example "EPSG:4326", and keep the
 * order in which they were added.
 */
using System.Collections.Generic;

namespace WMS
{
    public class WMSCRSs
    {
        public WMSCRSs()
        {
            _CRSs = new List<WMSCoordinates>();
        }

        public WMSCRSs(WMSCoordinates l)
        {
            _CRSs = new List<WMSCoordinates>();
            _CRSs.Add(l);
        }

        public int Count
        {
            get { return _CRSs.Count; }
        }

        public WMSCoordinates this[int key]
        {
            get
            {
                return _CRSs[key];
            }

            set { _CRSs[key] = value; }
        }

        /// <summary>
        /// Compares each entry's Value with the key, ignoring case, and returns the first match.
        /// When nothing matches it throws KeyNotFoundException instead of returning null.
        /// </summary>
        public WMSCoordinates this[string key]
        {
            get
            {
                foreach (var l in _CRSs)
                {
                    if (l.Value().Equals(key, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        return l;
                    }
                }

                throw new KeyNotFoundException();
            }
        }

        /// <summary>
        /// There is no duplicate check, so one system can appear twice.
        /// </summary>
        public void Add(WMSCoordinates crs)
        {
            _CRSs.Add(crs);
        }

        /// <summary>
        /// Returns a new list of the values in list order, so callers can change it without
        /// touching the collection.
        /// </summary>
        public List<string> Names
        {
            get
            {
                List<string> n = new List<string>();
                for (int i = 0; i < _CRSs.Count; i++)
                {
                    n.Add(_CRSs[i].Value());
                }

                return n;
            }
        }

        private List<WMSCoordinates> _CRSs;
    }

}
