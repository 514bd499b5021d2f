/*
 * Image format whose extension is "svg+xml", so its request part reads
 * "FORMAT=image/svg+xml&WIDTH=..&HEIGHT=..".
 */
namespace WMS
{
    public class WMSSvg : WMSImage
    {
        public WMSSvg() : base()
        {
        }

        public WMSSvg(int w, int h) : base(w, h)
        {
        }

        public override string Extension()
        {
            return "svg+xml";
        }
    }
}
