/*
 * Image format with extension "gif", so its request part reads
 * "FORMAT=image/gif&WIDTH=..&HEIGHT=..".
 */
namespace WMS
{
    public class WMSGif : WMSImage
    {
        public WMSGif() : base()
        {
        }

        public WMSGif(int w, int h) : base(w, h)
        {
        }

        public override string Extension()
        {
            return "gif";
        }
    }
}
