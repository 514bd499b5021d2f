namespace Aktywator
{
    /// <summary>
    /// ZWGeo 2026, base module.
    /// </summary>
    public class ZWGeo2026 : License.Apka
    {
        public ZWGeo2026()
        {
            _app = "ZWGeo";
            _ver = "2026";
        }
    }
}
