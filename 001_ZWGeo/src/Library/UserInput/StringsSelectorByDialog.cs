/*
 * Shows the items as a modal checked list with OK and Cancel buttons, and on OK replaces Selected
 * with the checked items in list order. Each Ask builds and disposes a new form, so no item starts
 * checked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Library.UserInput
{
    /// <summary>
    /// Shows the items in a checked list; Selected holds the checked ones after OK.
    /// </summary>
    public class StringsSelectorByDialog : IStringsSelector
    {
        private List<string> _items;
        private string _prompt;
        private ITextProvider _texts;

        /// <summary>
        /// Starts empty, and keeps its previous contents when the dialog ends any way other than
        /// OK.
        /// </summary>
        public List<string> Selected { get; private set; } = new List<string>();

        public StringsSelectorByDialog(ITextProvider texts, List<string> items, string prompt)
        {
            _items = items;
            _prompt = prompt;
            _texts = texts;
        }

        public DialogResult Ask()
        {
            using (Form f = new Form())
            {
                CheckedListBox list = new CheckedListBox() { Dock = DockStyle.Fill, CheckOnClick = true };
                list.Items.AddRange(_items.ToArray());
                // The button captions come from the text provider, so _texts must be set before
                // Ask.
                Button ok = new Button() { Text = _texts.get("IDS_OK"), DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                Button cancel = new Button() { Text = _texts.get("IDS_Btn_Cancel"), DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 28 };
                buttons.Controls.Add(ok);
                buttons.Controls.Add(cancel);
                f.Controls.Add(list);
                f.Controls.Add(buttons);
                f.Text = _prompt;
                // Enter confirms and Escape cancels through these buttons; each ends ShowDialog
                // with its own DialogResult.
                f.AcceptButton = ok;
                f.CancelButton = cancel;
                f.StartPosition = FormStartPosition.CenterParent;
                DialogResult r = f.ShowDialog();
                if (r == DialogResult.OK)
                    Selected = list.CheckedItems.Cast<string>().ToList();
                return r;
            }
        }
    }
}
