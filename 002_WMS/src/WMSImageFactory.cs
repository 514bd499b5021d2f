/*
 * Maps a MIME type text from a capabilities document to an image format object of size 0x0.
 */
namespace WMS
{
    public class WMSImageFactory
    {
        public static WMSImage Create(string format)
        {
            // Uses case-sensitive substring tests in a fixed order, and the first hit wins.
            // "image/png" gives WMSPng and "image/svg+xml" gives WMSSvg. Text with none of the six
            // parts gives null.
            if (format.Contains("png"))
            {
                return new WMSPng();
            }
            if (format.Contains("jpeg"))
            {
                return new WMSJpeg();
            }
            if (format.Contains("tiff"))
            {
                return new WMSTiff();
            }
            if (format.Contains("bmp"))
            {
                return new WMSBmp();
            }
            if (format.Contains("gif"))
            {
                return new WMSGif();
            }
            if (format.Contains("svg"))
            {
                return new WMSSvg();
            }

            return null;
        }
    }
}
