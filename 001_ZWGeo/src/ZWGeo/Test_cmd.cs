/*
 * Declares an empty public class with no members.
 */
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using System.Windows.Forms;
using ZWLibrary;

namespace ZWGeo
{
    public class Test_cmd
    {
    }
}
