/*
 * Three plain values behind read-write properties, copied together by SetValues.
 */
namespace QUATEZO
{
    /// <summary>
    /// Number format of the coordinates grid and the column separator of its export.
    /// </summary>
    public class QUATEZO_Settings
    {
        /// <summary>
        /// Protected so a subclass can read and copy them directly.
        /// </summary>
        protected int _decprecision;
        protected string _decseparator;
        protected string _colseparator;

        public int DecimalPrecision { get { return _decprecision; } set { _decprecision = value; } }
        public string DecimalSeparator { get { return _decseparator; } set { _decseparator = value; } }
        public string ColumnSeparator { get { return _colseparator; } set { _colseparator = value; } }

        /// <summary>
        /// Copies all three fields from other, which must not be null; virtual so a subclass can
        /// copy more.
        /// </summary>
        public virtual void SetValues(QUATEZO_Settings other)
        {
            _decprecision = other._decprecision;
            _decseparator = other._decseparator;
            _colseparator = other._colseparator;
        }
    }
}
