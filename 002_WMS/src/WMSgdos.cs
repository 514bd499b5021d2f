/*
 * Server preset whose base address is fixed in the constructor.
 */
namespace WMS
{
  internal class WMSgdos : WMSServer
  {
    internal WMSgdos() : base("http://wms.gdos.gov.pl/geoserver/wms")
    {
    }
  }
}
