/*
 * List of the image formats a server offers. The capabilities reader fills it from the GetMap
 * formats and a combo box shows it. Entries are identified by their Value, which is the extension,
 * for example "png" or "svg+xml". They keep the order in which they were added.
 */
using System.Collections.Generic;

namespace WMS
{
    public class WMSImages : WMSParam
    {
        public int Count
        {
            get { return _images.Count; }
        }

        public WMSImage this[int key]
        {
            get
            {
                return _images[key];
            }

            set { _images[key] = value; }
        }

        /// <summary>
        /// Matches the extension ignoring case, so "PNG" finds a WMSPng. The first match wins; when
        /// nothing matches it throws KeyNotFoundException.
        /// </summary>
        public WMSImage this[string key]
        {
            get
            {
                foreach (var l in _images)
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
        /// There is no duplicate check, so one format can appear twice.
        /// </summary>
        public void Add(WMSImage image)
        {
            _images.Add(image);
        }

        public WMSImages()
        {
            _images = new List<WMSImage>();
        }

        public WMSImages(WMSImage l)
        {
            _images = new List<WMSImage>();
            _images.Add(l);
        }

        /// <summary>
        /// Together with Value, ToString gives for example "IMAGES=png,jpeg".
        /// </summary>
        public override string Label()
        {
            return "IMAGES";
        }

        /// <summary>
        /// Returns an empty string for an empty list; otherwise the items' values joined by commas.
        /// </summary>
        public override string Value()
        {
            string r = "";
            if(_images == null)
            {
                return r;
            }

            if(_images.Count == 0)
            {
                return r;
            }

            r = _images[0].Value();
            for (int i = 1; i < _images.Count; i++)
            {
                r = r + "," + _images[i].Value();
            }

            return r;
        }

        /// <summary>
        /// Returns a new list of extensions in list order, duplicates included.
        /// </summary>
        public List<string> Names
        {
            get
            {
                List<string> n = new List<string>();
                for (int i = 0; i < _images.Count; i++)
                {
                    n.Add(_images[i].Value());
                }

                return n;
            }
        }

        private List<WMSImage> _images;
    }
}
