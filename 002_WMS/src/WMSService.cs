/*
 * Fixed opening of a GetMap request; ToString gives "SERVICE=WMS&REQUEST=GetMap".
 */
namespace WMS
{
  internal class WMSService
  {
    internal WMSService()
    {
      _service = new WMSParam_Txt("SERVICE", "WMS");
      _request = new WMSParam_Txt("REQUEST", "GetMap");
    }

    public override string ToString()
    {
      return _service.ToString() + "&" + _request.ToString();
    }

    private WMSParam_Txt _service;
    private WMSParam_Txt _request;
  }
}
