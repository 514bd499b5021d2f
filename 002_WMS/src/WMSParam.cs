/*
 * Base of request parameters: ToString gives "LABEL=value" from the two abstract parts.
 */
namespace WMS
{
  public abstract class WMSParam
  {
    public abstract string Label();
    public abstract string Value();

    public override string ToString()
    {
      return Label() + "=" + Value();
    }
  }
}
