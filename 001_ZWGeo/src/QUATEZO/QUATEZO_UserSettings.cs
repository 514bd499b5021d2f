/*
 * Stores settings as key=value lines in a UTF-8 file under the user's roaming application data
 * folder. Values live in a static dictionary that is loaded lazily on first use. The getters and
 * setters work only on that dictionary, and Save rewrites the whole file from it. Keys match
 * case-insensitively. The typed getters parse integers with the invariant culture and booleans as
 * "1" or "0", and fall back to the caller's default otherwise.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace QUATEZO
{
    internal static class QUATEZO_UserSettings
    {
        private const string FOLDER_NAME = "ZWGeo";
        private const string FILE_NAME = "QUATEZO.cfg";

        private const char SEPARATOR = '=';

        /// <summary>
        /// Null until EnsureLoaded runs. It is never reloaded after that, so edits made to the file
        /// later are not seen.
        /// </summary>
        private static Dictionary<string, string> _values;

        public static string FilePath
        {
            get
            {
                string dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), FOLDER_NAME);
                return System.IO.Path.Combine(dir, FILE_NAME);
            }
        }


        public static string GetString(string key, string defaultValue)
        {
            EnsureLoaded();

            if (_values.TryGetValue(key, out string value))
                return value;

            return defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            string s = GetString(key, null);
            // NumberStyles.Integer allows a sign and surrounding spaces, so " -5" parses, but
            // "1,000" fails and the default is returned.
            if (s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                return i;

            return defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            string s = GetString(key, null); // null == not found
            if (s == "1") return true;
            // Any other text, such as "true", returns the default.
            if (s == "0") return false;

            return defaultValue;
        }


        public static void SetString(string key, string value)
        {
            EnsureLoaded();
            // A null value is stored as empty, so Save writes "key=".
            _values[key] = value ?? string.Empty;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetBool(string key, bool value)
        {
            SetString(key, value ? "1" : "0");
        }

        public static void Save()
        {
            EnsureLoaded();
            try
            {
                string path = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));

                List<string> lines = new List<string>();
                foreach (var kv in _values)
                    lines.Add(kv.Key + SEPARATOR + kv.Value);

                // Writes UTF-8 without a byte order mark, and reading with Encoding.UTF8 accepts
                // the file either way.
                File.WriteAllLines(path, lines.ToArray(), new UTF8Encoding(encoderShouldEmitUTF8Identifier: false));
            }
            catch (Exception e)
            {
                // Failures are printed rather than thrown, and the in-memory values remain.
                ZWLibrary.ZWPrinter.Print(e);
            }
        }


        private static void EnsureLoaded()
        {
            if (_values != null)
                return;

            // The dictionary is created before reading, so a missing or unreadable file leaves it
            // empty and no later call retries the load.
            _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            try
            {
                string path = FilePath;
                if (!File.Exists(path))
                    return;

                string[] lines = File.ReadAllLines(path, Encoding.UTF8);
                foreach (string raw in lines)
                {
                    if (string.IsNullOrWhiteSpace(raw))
                        continue;

                    int idx = raw.IndexOf(SEPARATOR);
                    // Skips lines with no '=' and lines whose key would be empty.
                    if (idx <= 0)
                        continue;

                    string key = raw.Substring(0, idx).Trim();
                    // Only the first '=' splits the line, so a value may contain '='. The key is
                    // trimmed but the value is not, so "a = b" gives key "a" and value " b".
                    string val = raw.Substring(idx + 1);

                    // A key repeated later in the file overwrites the earlier value.
                    _values[key] = val;
                }
            }
            catch (Exception ex)
            {
                ZWLibrary.ZWPrinter.Print(ex);
            }
        }

    }
}
