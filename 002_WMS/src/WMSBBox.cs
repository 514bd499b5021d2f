/*
 * BBOX request parameter built from minimum and maximum coordinates; the order of its text depends
 * on the version it is given.
 */
using System.Globalization;

namespace WMS
{
    public class WMSBBox : WMSParam
    {
        public WMSBBox(double minX, double minY, double maxX, double maxY, WMSVersion ver)
        {
            _minX = minX;
            _minY = minY;
            _maxX = maxX;
            _maxY = maxY;
            _ver = ver;
        }

        public override string Label()
        {
            return "BBOX";
        }

        public override string Value()
        {
            // A period decimal separator keeps a value such as 14.5 from printing as "14,5", which
            // would clash with the commas between values.
            NumberFormatInfo nf = new NumberFormatInfo();
            nf.NumberDecimalSeparator = ".";
            // For 1.3.0, y comes first: minX 14, minY 49, maxX 24, maxY 55 gives "49,14,55,24",
            // while other versions give "14,49,24,55".
            if (_ver is WMS_Ver1_3_0)
            {
                return _minY.ToString(nf) + "," + _minX.ToString(nf) + "," + _maxY.ToString(nf) + "," + _maxX.ToString(nf);
            }

            return _minX.ToString(nf) + "," + _minY.ToString(nf) + "," + _maxX.ToString(nf) + "," + _maxY.ToString(nf);
        }

        private double _minX;
        private double _minY;
        private double _maxX;
        private double _maxY;
        private WMSVersion _ver;
    }
}
