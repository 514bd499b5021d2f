using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Library;
using ZwSoft.ZwCAD.ApplicationServices;

namespace ZWGeo.Vernum
{
    public partial class Vernum_dlg : Form
    {
        ITextProvider _texts;

        public Vernum_dlg(ITextProvider texts, string title = "ZWGeo")
        {
            _texts = texts;
            // Controls exist only after InitializeComponent, so every label assignment below must
            // follow it. The title set here replaces the designer's title.
            InitializeComponent();
            Text = title;

            copyrightLabel.Text =
                "Copyright © 2000 — 2026 by Northwind Geo Software Ltd. " +
                "\n" + _texts.get("IDS_Vernum_Copyright") +
                " \nwww.vendor-site.example";

            LoadModules();
            // Runs after the designer defaults are in place and overwrites the column, button and
            // buy-link captions with localized texts.
            fillTexts();

            vernumLabel.Text = "ZWCAD vernum: " + GetZwcadVernum();
        }

        // files always shown right at the top of the list, in this order
        private static readonly string[] HighlightedExact = { "ZWGeo", "ZW_Maps", "ZWGeoGis", "ZWLibrary" };

        // files whose exact name is excluded (internals/SDK side, not a relevant module)
        private static readonly HashSet<string> ExcludedExact = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "ZwManaged", "ZwDatabaseMgd", "ZdWindows", "ZcCui", "AdvancedWizard", "WebView2Loader"
        };

        // files whose name starts with one of these prefixes are excluded (bundled dependencies)
        private static readonly string[] ExcludedPrefixes = { "DotSpatial.", "Microsoft." };

        private void LoadModules()
        {
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            locationLabel.Text = "Location: " + dir;

            // Only the top folder is scanned. A file is skipped if its name matches an excluded
            // name or starts with an excluded prefix, ignoring case.
            var files = Directory.GetFiles(dir, "*.dll");
            var highlighted = new Dictionary<string, ListViewItem>(StringComparer.OrdinalIgnoreCase);
            var others = new List<ListViewItem>();

            foreach (var f in files)
            {
                string name = Path.GetFileNameWithoutExtension(f);

                if (ExcludedExact.Contains(name))
                    continue;
                bool excluded = false;
                foreach (var pre in ExcludedPrefixes)
                {
                    if (name.StartsWith(pre, StringComparison.OrdinalIgnoreCase))
                    {
                        excluded = true;
                        break;
                    }
                }
                if (excluded)
                    continue;

                var info = FileVersionInfo.GetVersionInfo(f);
                var item = new ListViewItem(name);
                // ProductVersion is read from the file's version resource, not by loading the
                // assembly.
                item.SubItems.Add(info.ProductVersion);

                // Highlighted names are held aside, keyed without regard to case. For example,
                // zwlibrary.dll and ZWGeo.dll end up listed as ZWGeo and then zwlibrary, ahead of
                // all other files. The other files keep the order in which the folder listing
                // returned them.
                if (HighlightedExact.Contains(name, StringComparer.OrdinalIgnoreCase))
                    highlighted[name] = item;
                else
                    others.Add(item);
            }

            // highlighted files first, in their defined order, then the rest
            foreach (var h in HighlightedExact)
            {
                if (highlighted.TryGetValue(h, out var item))
                    modulesList.Items.Add(item);
            }
            foreach (var item in others)
                modulesList.Items.Add(item);
        }

        private void fillTexts()
        {
            modulesColumn.Text = _texts.get("IDS_Vernum_Module");
            versionColumn.Text = _texts.get("IDS_Vernum_Version");
            closeButton.Text = _texts.get("IDS_Close");
            buyLink.Text = _texts.get("IDS_Vernum_BuyLink");
        }

        /// <summary>
        /// Reads the host's VERNUM system variable and falls back to a question mark when the value
        /// is null or the read throws for any reason.
        /// </summary>
        private string GetZwcadVernum()
        {
            try
            {
                object v = ZwSoft.ZwCAD.ApplicationServices.Core.Application.GetSystemVariable("VERNUM");
                return v != null ? v.ToString() : "?";
            }
            catch
            {
                return "?";
            }
        }

        private void siteLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://www.vendor-site.example/nakladki-na-zwcad/geodezja-i-gis/zwgeo.html");
        }

        private void buyLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://shop.example/pl/p/ZWGeo-2026-2027/386");
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
