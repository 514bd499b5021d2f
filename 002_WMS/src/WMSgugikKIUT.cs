/*
 * A WMSServer fixed to one service address given to its base constructor.
 */
namespace WMS
{
  public class WMSgugikKIUT : WMSServer
  {
    public WMSgugikKIUT() : base("https://integracja02.gugik.gov.pl/cgi-bin/KrajowaIntegracjaUzbrojeniaTerenu_24")
    {
    }
  }
}
