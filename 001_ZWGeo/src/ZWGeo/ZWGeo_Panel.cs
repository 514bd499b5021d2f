using System;
using System.Windows.Forms;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Threading;

namespace ZWGeo
{
    /// <summary>
    /// Holds the single docked palette shared by the whole plugin in a static field.
    /// </summary>
    public class ZWGeo_Panel
    {
        static PaletteSet _panel;
        /// <summary>
        /// Returned by reference so a creator can assign the static field directly.
        /// </summary>
        public static ref PaletteSet panel()
        {
            return ref _panel;
        }

        public ZWGeo_Panel()
        {
            if (_panel == null)
                Initialize();

        }

        /// <summary>
        /// Utwórz panel, jeżeli nie ma go już na ekranie.
        /// </summary>
        public static void Initialize()
        {
           
            // A panel the user closed stays hidden until the disabled flag is cleared.
            if (ZWGeo_Panel_mem.IsDisabled)
                return;

            //po ponownym właczeniu okna ZWGeo
            //ustawia odpowiednio widzialnosc okna z QUATEZO
            //jak i okna z Import_GIS
            if (_panel != null)
            {

                // An existing palette is only shown again, so the modules are not created twice.
                _panel.Visible = true;

                return;
            }

            PanelCreator creator = new ZWGeoPanelCreator(ZWGeoApp.ApplicationName);
            creator.Create(ref _panel);

            
            // Closing the palette sets the disabled flag, which is saved for the next session on
            // Terminate.
            _panel.StateChanged += new PaletteSetStateEventHandler(OnPaletteClose);
        }



        /// <summary>
        /// Handle to be called when the Palette Set closes.
        /// </summary>
        /// <param name="sender">Object that is sending the close event.</param>
        /// <param name="e">Arguments associated with the closing.</param>
        static void OnPaletteClose(object sender, PaletteSetStateEventArgs e)
        {
            // If we are closing, set our visible property to false.
            if (e.NewState == StateEventIndex.Hide)
            {
                ZWGeo_Panel_mem.Disable();

            }

        }
    }
}
