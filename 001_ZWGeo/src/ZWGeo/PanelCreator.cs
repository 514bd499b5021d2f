/*
 * Builds the ZWGeo palette window and lets each feature module put its content into it.
 * PanelCreator makes a PaletteSet titled with the application name. The set can dock left or
 * right, is docked left, is 350 by 500 and is made visible. ZWGeoPanelCreator then passes that
 * same object to the QUATEZO, GIS and WMS modules. The window is handed back through a ref
 * parameter, so the caller's own field ends up holding the new PaletteSet.
 */
using ZwSoft.ZwCAD.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using System.Reflection.Emit;
using System.Drawing;

namespace ZWGeo
{
    class PanelCreator
    {
        protected string applicationName;

        public PanelCreator(string applicationName)
        {
            this.applicationName = applicationName;
        }
        /// <summary>
        /// Replaces whatever the caller's variable held with a new PaletteSet, so calling this
        /// twice with the same field leaves the first set unreferenced here.
        /// </summary>
        internal virtual void Create(ref PaletteSet panel)
        {

            panel = new PaletteSet(applicationName);
            panel.DockEnabled = DockSides.Left | DockSides.Right;
            panel.Dock = DockSides.Left;
            panel.TitleBarLocation = PaletteSetTitleBarLocation.Right;
            panel.Style = PaletteSetStyles.ShowPropertiesMenu |
                                               PaletteSetStyles.ShowAutoHideButton |
                                               PaletteSetStyles.ShowCloseButton |
                                               PaletteSetStyles.Snappable |
                                               (PaletteSetStyles)0x20 |
                                               PaletteSetStyles.UsePaletteNameAsTitleForSingle;
            panel.EnableTransparency(true);
            panel.Size = new Size(350, 500);
            panel.Visible = true;
            panel.Dock = DockSides.Left;

        }

    }
    class ZWGeoPanelCreator : PanelCreator
    {

        public ZWGeoPanelCreator(string applicationName) : base(applicationName) { }

        /// <summary>
        /// Each module's static panel field is assigned before that module's own initialisation
        /// runs, so the initialisation already sees the finished PaletteSet. The GIS shapefile
        /// panel also gets a fresh license object.
        /// </summary>
        internal override void Create(ref PaletteSet panel)
        {
            base.Create(ref panel);

            QUATEZO.QUATEZO_Module_mem._panel = panel;
            QUATEZO.QUATEZO_Module.Initialize();

            ZWGIS.Gis_Module._panel = panel;
            ZWGIS.ShpPanel.Initialize(new ZWGeo_License());
            ZWGIS.GmlPanel.Initialize();

            ZWMS.ZWMS_Module._panel = panel;
            new ZWMS.WMS_Panel();
        }
    }
}
