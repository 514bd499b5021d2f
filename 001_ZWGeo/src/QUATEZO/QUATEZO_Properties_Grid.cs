/*
 * A PropertyGrid subclass that adds no members of its own.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using ZWLibrary;
using System.Windows.Forms;

namespace QUATEZO
{
    public class QUATEZO_Properties_Grid : PropertyGrid
    { 
    }
}
