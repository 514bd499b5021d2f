/*
 * Keeps one settings object, held in a static field and shared by every instance, which the first
 * constructor loads from the user config and which SetValues updates and writes back. Load starts
 * from the culture defaults and replaces stored values that are out of range or empty. Save writes
 * three keys and then flushes the file. GetSettings hands out the shared object itself, while
 * GetCopy returns a new object filled from it.
 */
using System.Text;
using System.Windows.Forms;

namespace QUATEZO
{
    internal class  QUATEZO_Current_Settings 
    {
        private const string KEY_DECIMAL_PRECISION = "DecimalPrecision";
        private const string KEY_DECIMAL_SEPARATOR = "DecimalSeparator";
        private const string KEY_COLUMN_SEPARATOR = "ColumnSeparator";

        /// <summary>
        /// Null until the first instance is built. After that, every instance reads and changes
        /// this same object.
        /// </summary>
        private static QUATEZO_Settings _sets;

        public QUATEZO_Current_Settings()
        {
            if (!IsInitialized())
                _sets = Load();
        }

        public void SetValues(QUATEZO_Settings sets)
        {
            _sets.SetValues(sets);
            Save();
        }


        private bool IsInitialized()
        {
            if (_sets == null)
                return false;
            return true;
        }

        internal QUATEZO_Settings GetSettings()
        {
            return _sets;
        }

        internal QUATEZO_Settings GetCopy()
        {
            QUATEZO_Settings copy = new QUATEZO_Settings();
            copy.SetValues(_sets);
            return copy;
        }

        private static QUATEZO_Settings Load()
        {
            // Punkt wyjścia: tylko valid settings
            QUATEZO_Settings def = new QUATEZO_Default_Settings();
            QUATEZO_Settings loaded = new QUATEZO_Settings();

            // Precyzja
            int prec = QUATEZO_UserSettings.GetInt(KEY_DECIMAL_PRECISION, def.DecimalPrecision);
            // Only precisions 0 to 15 inclusive are accepted, so a stored 20 or -1 falls back to
            // the default of 3.
            loaded.DecimalPrecision = (prec < 0 || prec > 15) ? def.DecimalPrecision : prec;

            // Separator dziesiętny
            string decSep = QUATEZO_UserSettings.GetString(KEY_DECIMAL_SEPARATOR, def.DecimalSeparator);
            // An empty stored separator is replaced by the default. The column separator below
            // gets no such check, so an empty stored value is kept.
            loaded.DecimalSeparator = string.IsNullOrEmpty(decSep) ? def.DecimalSeparator : decSep;

            // Separator kolumny
            loaded.ColumnSeparator = QUATEZO_UserSettings.GetString(KEY_COLUMN_SEPARATOR, def.ColumnSeparator);

            return loaded;
        }

        private static void Save()
        {
            QUATEZO_UserSettings.SetInt(KEY_DECIMAL_PRECISION, _sets.DecimalPrecision);
            QUATEZO_UserSettings.SetString(KEY_DECIMAL_SEPARATOR, _sets.DecimalSeparator);
            QUATEZO_UserSettings.SetString(KEY_COLUMN_SEPARATOR, _sets.ColumnSeparator);
            // The setters only change the in-memory dictionary, and this call writes it to the
            // file.
            QUATEZO_UserSettings.Save();
        }

    }
}
