/*
 * Protocol version 1.3.0. Other code checks for this type to put y first in boxes and to label
 * coordinate systems CRS.
 */
namespace WMS
{
    public class WMS_Ver1_3_0 : WMSVersion
    {
      public override string Value()
      {
        return "1.3.0";
      }
    }
}
