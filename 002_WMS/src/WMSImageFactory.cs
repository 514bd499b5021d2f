namespace WMS
{
    /// <summary>
    /// Maps a MIME string to an image type by substring match.
    /// </summary>
    public class WMSImageFactory
    {
        /// <summary>
        /// The first match wins, in the order png, jpeg, tiff, bmp, gif, svg. "image/png;
        /// mode=8bit" gives png. Returns null for formats not listed here, and format must not be
        /// null.
        /// </summary>
        public static WMSImage Create(string format)
        {
            WMSImage i = null;
            if (format.Contains("png"))
            {
                i = new WMSPng();
                return i;
            }
            if (format.Contains("jpeg"))
            {
                i = new WMSJpeg();
                return i;
            }
            if (format.Contains("tiff"))
            {
                i = new WMSTiff();
                return i;
            }
            if (format.Contains("bmp"))
            {
                i = new WMSBmp();
                return i;
            }
            if (format.Contains("gif"))
            {
                i = new WMSGif();
                return i;
            }
            if (format.Contains("svg"))
            {
                i = new WMSSvg();
                return i;
            }

            return i;
        }
    }
}
