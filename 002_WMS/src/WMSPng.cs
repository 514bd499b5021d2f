/*
 * Image format with extension "png", so its request part reads
 * "FORMAT=image/png&WIDTH=..&HEIGHT=..".
 */
namespace WMS
{
    public class WMSPng : WMSImage
    {
        public WMSPng() : base()
        {
        }

        public WMSPng(int w, int h) : base(w, h)
        {
        }

        public override string Extension()
        {
            return "png";
        }
    }
}
