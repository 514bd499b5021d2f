/*
 * Remembers between sessions whether the user closed the ZWGeo palette, using the user-level
 * environment variable ZWGeo_Panel_disabled. Initialize resets the flag and sets it again only
 * when the variable equals "+". Terminate writes the current flag back.
 */
using System;

namespace ZWGeo
{
    class ZWGeo_Panel_mem
    {
        static bool _isDisabled = false;
        static string DISABLED_MEM_NAME = "ZWGeo_Panel_disabled";
        static string DISABLED_MEM_SIGN = "+";

        public static bool IsDisabled
        {
            get { return _isDisabled; }
        }

        internal static void Disable()
        {
            _isDisabled = true;
        }

        internal static void Enable()
        {
            _isDisabled = false;
        }

        public static void Initialize()
        {
            _isDisabled = false;

            string isDisabled = Environment.GetEnvironmentVariable(DISABLED_MEM_NAME, EnvironmentVariableTarget.User);

            if (!String.IsNullOrEmpty(isDisabled))
            {
                if (isDisabled.Equals(DISABLED_MEM_SIGN))
                    _isDisabled = true;
            }
        }

        public static void Terminate()
        {
            string val = "";

            if (_isDisabled)
                val = DISABLED_MEM_SIGN;

            // An empty value deletes the user variable, so an enabled panel leaves no variable
            // behind.
            Environment.SetEnvironmentVariable(DISABLED_MEM_NAME, val, EnvironmentVariableTarget.User);
        }




    }
}
