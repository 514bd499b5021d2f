// Stands in for the ZWCAD .NET API (ZwSoft.ZwCAD.Windows): the palette set, a window with one tab per palette.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZwSoft.ZwCAD.Windows
{
    [Flags]
    public enum DockSides { Left = 0x1000, Right = 0x2000 }
    public enum PaletteSetTitleBarLocation { Right = 1 }
    [Flags]
    public enum PaletteSetStyles { ShowPropertiesMenu = 0x2, ShowAutoHideButton = 0x4, ShowCloseButton = 0x8, UsePaletteNameAsTitleForSingle = 0x80, Snappable = 0x8000 }
    public enum StateEventIndex { Hide = 0, Show = 1 }

    public class PaletteSetStateEventArgs : EventArgs
    {
        internal PaletteSetStateEventArgs(StateEventIndex newState) { NewState = newState; }
        public StateEventIndex NewState { get; }
    }

    public delegate void PaletteSetStateEventHandler(object sender, PaletteSetStateEventArgs e);

    public class Palette
    {
        internal Palette(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>A window holding a tab per palette; closing it only hides it.</summary>
    public class PaletteSet
    {
        readonly Form form;
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        readonly List<Palette> palettes = new List<Palette>();

        public PaletteSet(string name)
        {
            form = new Form { Text = name, ShowInTaskbar = false, Size = new Size(300, 400) };
            form.Controls.Add(tabs);
            form.FormClosing += (s, e) =>
            {
                if (e.CloseReason != CloseReason.UserClosing) return;
                e.Cancel = true;
                Visible = false;
            };
        }

        /// <summary>
        /// DockEnabled and Dock are only stored, and this window never docks. The host's palette
        /// set docks to the sides they name.
        /// </summary>
        public DockSides DockEnabled { get; set; }
        public DockSides Dock { get; set; }
        public PaletteSetTitleBarLocation TitleBarLocation { get; set; }
        public PaletteSetStyles Style { get; set; }
        public Size Size { set => form.Size = value; }
        public int Count => palettes.Count;
        public Palette this[int index] => palettes[index];
        public event PaletteSetStateEventHandler StateChanged;

        /// <summary>Shows or hides the window, raising StateChanged.</summary>
        public bool Visible
        {
            set
            {
                if (value == form.Visible) return;
                if (value) form.Show(); else form.Hide();
                StateChanged?.Invoke(this, new PaletteSetStateEventArgs(value ? StateEventIndex.Show : StateEventIndex.Hide));
            }
        }

        /// <summary>
        /// Sets no transparency and always returns true. The host's palette set changes the
        /// window's transparency.
        /// </summary>
        public bool EnableTransparency(bool value) => true;

        public Palette Add(string name, Control control)
        {
            TabPage page = new TabPage(name);
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            tabs.TabPages.Add(page);
            Palette p = new Palette(name);
            palettes.Add(p);
            return p;
        }

        public void Activate(int index) => tabs.SelectedIndex = index;
    }
}
