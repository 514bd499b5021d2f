/*
 * Parameter whose label and value are fixed at construction. It is used for SERVICE, REQUEST and
 * the MaxWidth and MaxHeight limits.
 */
namespace WMS
{
  public class WMSParam_Txt : WMSParam
  {
    public WMSParam_Txt(string label, string value)
    {
      _label = label;
      _value = value;
    }

    public override string Label()
    {
      return _label;
    }

    public override string Value()
    {
      return _value;
    }

    private string _label;
    private string _value;
  }
}
