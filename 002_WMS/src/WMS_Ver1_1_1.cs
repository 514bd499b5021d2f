/*
 * Protocol version 1.1.1, rendered as "VERSION=1.1.1".
 */
namespace WMS
{
    public class WMS_Ver1_1_1 : WMSVersion
    {
      public override string Value()
      {
        return "1.1.1";
      }
    }
}
