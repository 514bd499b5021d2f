/*
 * Asks a yes/no question on the host's command line and turns the chosen keyword into a
 * DialogResult, using the keywords and default fixed at construction on every Ask.
 */
using System.Windows.Forms;
using Library.UserInput;
using Application = ZwSoft.ZwCAD.ApplicationServices.Application;
using ZwSoft.ZwCAD.EditorInput;

namespace ZWLibrary.UserInput
{
    /// <summary>
    /// Asks the question on the command line with a yes and a no keyword; Enter gives the default.
    /// </summary>
    public class YesNoSelector_ByCommand : IYesNoSelector
    {
        private string _question, _yes, _no, _default;

        public YesNoSelector_ByCommand(string question, string yesKeyword, string noKeyword, string defaultKeyword)
        {
            _question = question;
            _yes = yesKeyword;
            _no = noKeyword;
            _default = defaultKeyword;
        }

        public DialogResult Ask()
        {
            PromptKeywordOptions o = new PromptKeywordOptions(_question);
            o.Keywords.Add(_yes);
            o.Keywords.Add(_no);
            o.Keywords.Default = _default;
            o.AllowNone = true;
            PromptResult r = Application.DocumentManager.MdiActiveDocument.Editor.GetKeywords(o);
            // OK, Keyword and None go on; any other status, such as Cancel, gives Cancel.
            if (r.Status != PromptStatus.OK && r.Status != PromptStatus.Keyword && r.Status != PromptStatus.None)
                return DialogResult.Cancel;
            // An empty answer, as when Enter is pressed with AllowNone set, takes the default. For
            // example, with yes "Y", no "N" and default "Y", Enter gives Yes.
            string answer = string.IsNullOrEmpty(r.StringResult) ? _default : r.StringResult;
            if (answer == _yes)
                return DialogResult.Yes;
            if (answer == _no)
                return DialogResult.No;
            // An answer matching neither keyword gives Cancel, and so does a default that equals
            // neither.
            return DialogResult.Cancel;
        }
    }
}
