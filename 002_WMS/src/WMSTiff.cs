/*
 * Image format with extension "tiff", so its request part reads
 * "FORMAT=image/tiff&WIDTH=..&HEIGHT=..".
 */
namespace WMS
{
    public class WMSTiff : WMSImage
    {
        public WMSTiff() : base()
        {
        }

        public WMSTiff(int w, int h) : base(w, h)
        {
        }

        public override string Extension()
        {
            return "tiff";
        }
    }
}
