/*
 * Supplies a property-grid drop-down with a fixed list of three strings.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace WMS
{
  public class CRSsStringConverter : StringConverter
  {
    /// <summary>
    /// Returning true from both Supported and Exclusive makes the grid offer only the listed values
    /// and reject typed text.
    /// </summary>
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      return true;
    }

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      return new StandardValuesCollection(new List<string> { "123", "234", "345" });
    }
  }
}
