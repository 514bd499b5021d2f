/*
 * Holds one settings object shared across the process. The first construction builds it from
 * ZWGeo_Default_Settings, which reads the settings file or uses built-in values. Later instances
 * reuse it, and GetSettings returns that same object, so changes made through it reach every
 * reader.
 */
namespace ZWGeo
{
    class ZWGeo_Current_Settings
    {
        static ZWGeo_Settings _sets;

        public ZWGeo_Current_Settings()
        {
            if (!IsInitialized())
            {
                _sets = new ZWGeo_Settings();
                _sets.SetValues(new ZWGeo_Default_Settings());
            }
        }

        /// <summary>
        /// Copies the given values onto the shared object instead of replacing it, so references
        /// handed out earlier see the new values.
        /// </summary>
        public void SetValues(ZWGeo_Settings sets)
        {
            _sets.SetValues(sets);
        }

        private bool IsInitialized()
        {
            if (_sets == null)
                return false;
            else
                return true;
        }

        internal ZWGeo_Settings GetSettings()
        {
            return _sets;
        }

    }
}
