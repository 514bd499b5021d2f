using ZWLibrary;

namespace ZWGIS
{
    /// <summary>
    /// Writes to the debug output.
    /// </summary>
    public class Gis_Debug_Logger : IZWLogger
    {
        public void Print(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }
    }
}
