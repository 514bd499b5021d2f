/*
 * Holds a shared palette set and decides whether QUATEZO is disabled. The Lisp variable
 * DisableQUATEZO is read first, and the answer comes from ZWGeo_Panel_mem only if that variable
 * does not yield true; Disable also delegates to ZWGeo_Panel_mem.
 */
using System;

namespace QUATEZO
{
    using ZwSoft.ZwCAD.DatabaseServices;
    using ZwSoft.ZwCAD.Runtime;

    using ZWGeo;
    using ZwSoft.ZwCAD.Windows;

    class QUATEZO_Module_mem
    {
        /// <summary>
        /// Public and static, so any code can assign or replace the shared palette set.
        /// </summary>
        public static PaletteSet _panel;
        /// <summary>
        /// True when the Lisp variable DisableQUATEZO holds T; otherwise falls back to the panel's
        /// disabled state.
        /// </summary>
        public static bool IsDisabled
        {
            get
            {
                ResultBuffer rb = ZWLibrary.Lisp.getValue("DisableQUATEZO");
                if (rb != null)
                {
                    ResultBufferEnumerator rbIter = rb.GetEnumerator();

                    if (rbIter != null)
                    {
                        if (rbIter.MoveNext())
                        {
                            // Only the first element of the result buffer is inspected; if that
                            // element is not T, control falls through to the panel's state.
                            if (rbIter.Current.TypeCode == (int)LispDataType.T_atom)
                            {
                                if ((bool)rbIter.Current.Value)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return ZWGeo_Panel_mem.IsDisabled;
            }
        }

        internal static void Disable()
        {
            ZWGeo_Panel_mem.Disable();
        }
    }

}
