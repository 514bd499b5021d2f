/*
 * Comma-separated list of style names used as the STYLES request parameter. The list is created on
 * the first Add, so Count and Value treat an object that was never filled as empty.
 */
using System.Collections.Generic;

namespace WMS
{
    public class WMSStyles : WMSParam
    {
        public WMSStyles()
        {
        }

        public int Count
        {
            get { return _styles == null ? 0 : _styles.Count; }
        }

        public WMSStyle this[int key]
        {
            get
            {
                return _styles[key];
            }
        }

        /// <summary>
        /// Appends the other collection's style objects themselves, not copies. A null or empty
        /// source changes nothing.
        /// </summary>
        public void Add(WMSStyles styles)
        {
            if (styles == null)
            {
                return;
            }

            if (styles._styles == null)
            {
                return;
            }

            foreach (var st in styles._styles)
            {
                Add(st);
            }
        }

        public void Add(WMSStyle style)
        {
            if (_styles == null)
            {
                _styles = new List<WMSStyle>();
            }
            _styles.Add(style);
        }

        public void Add(string style)
        {
            Add(new WMSStyle(style));
        }

        public override string Label()
        {
            return "STYLES";
        }

        /// <summary>
        /// No styles give "", so the request carries "STYLES="; styles a and b give "a,b".
        /// </summary>
        public override string Value()
        {
            if (_styles == null)
            {
                return "";
            }

            if (_styles.Count == 0)
            {
                return "";
            }

            string r = _styles[0].ToString();
            for(int i = 1; i< _styles.Count; i++)
            {
                r = r + "," + _styles[i];
            }

            return r;
        }

        private List<WMSStyle> _styles;
    }
}
