/*
 * Wraps one style name; ToString returns it so WMSStyles can join it.
 */
namespace WMS
{
    public class WMSStyle
    {
        public WMSStyle(string style)
        {
            _style = style;
        }

        public override string ToString()
        {
            return _style;
        }

        private string _style;
    }
}
