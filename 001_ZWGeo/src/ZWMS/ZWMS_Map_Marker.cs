/*
 * Builds and recognizes the XData marker put on inserted WMS images: the ZWMS application name
 * followed by the request text.
 */
using System;
namespace ZWMS
{
    using ZWLibrary;
    using ZwSoft.ZwCAD.DatabaseServices;
    public class ZWMS_Map_Marker
    {
        /// <summary>
        /// Public and writable; it must match between CreateMarker and IsMarked.
        /// </summary>
        public static string TAG = "ZWMS";
        public static ResultBuffer CreateMarker(string request)
        {
            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, TAG));
            rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, request));
            return rb;
        }
        public static bool IsMarked(DBObject map)
        {
            ResultBuffer rb = XData.Get(map, TAG);
            if (rb == null)
            {
                return false;
            }
            ResultBufferEnumerator rbenum = rb.GetEnumerator();
            // One MoveNext lands on the first value, the application name; only that name is
            // compared, not the stored request.
            rbenum.MoveNext();
            string mapTag = (string)rbenum.Current.Value;
            if (string.IsNullOrEmpty(mapTag))
            {
                return false;
            }
            if (!mapTag.Equals(TAG))
            {
                return false;
            }
            return true;
        }
    }
}
