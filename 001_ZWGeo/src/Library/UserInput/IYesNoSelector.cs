using System.Windows.Forms;

namespace Library.UserInput
{
    /// <summary>
    /// Asks a yes/no question; Yes, No or Cancel.
    /// </summary>
    public interface IYesNoSelector
    {
        DialogResult Ask();
    }
}
