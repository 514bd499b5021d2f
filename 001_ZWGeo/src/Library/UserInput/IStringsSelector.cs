using System.Collections.Generic;
using System.Windows.Forms;

namespace Library.UserInput
{
    /// <summary>
    /// Lets the user pick some of a list of strings.
    /// </summary>
    public interface IStringsSelector
    {
        DialogResult Ask();
        List<string> Selected { get; }
    }
}
