/*
 * Holds a server's base address; ToString returns it as the start of request URLs.
 */
namespace WMS
{
    public class WMSServer
    {
      public WMSServer(string adress)
      {
        _adress = adress;
      }

      public override string ToString()
      {
        return _adress;
      }

      private string _adress;
    }
}
