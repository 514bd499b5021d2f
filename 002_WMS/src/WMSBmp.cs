/*
 * Image format with extension "bmp", so its request part reads
 * "FORMAT=image/bmp&WIDTH=..&HEIGHT=..".
 */
namespace WMS
{
    public class WMSBmp : WMSImage
    {
        public WMSBmp() : base()
        {
        }

        public WMSBmp(int w, int h) : base(w, h)
        {
        }

        public override string Extension()
        {
            return "bmp";
        }
    }
}
