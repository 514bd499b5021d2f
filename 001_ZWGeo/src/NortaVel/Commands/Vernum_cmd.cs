/*
 * Registers a ZWCAD command that prints two lines through ZWPrinter: this assembly's major version
 * with a release label from its minor part, plus its product version; then the product version and
 * file location of the assembly defining ZWPrinter.
 */
using System.Diagnostics;
using System.Reflection;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;


namespace NortaVel.Commands 
{ 
   internal class Vernum_cmd
      {
      [CommandMethod("NortaVel:Vernum")]

      public static void Vernum()
          {
            Assembly currentAssem = Assembly.GetExecutingAssembly();

            FileVersionInfo info = FileVersionInfo.GetVersionInfo(currentAssem.Location);
            string vernum = "NortaVel vernum = " + info.ProductMajorPart.ToString();
            // Minor parts 0, 1 and 2 become Official, SP1 and SP2; any other value adds no label,
            // so product version 4.7 prints "NortaVel vernum = 4   Build: " followed by the full
            // version string.
            if (info.ProductMinorPart == 0)
               {
               vernum += ".Official";
               }
            else if (info.ProductMinorPart == 1)
               {
               vernum += ".SP1";
               }
            else if (info.ProductMinorPart == 2)
               {
               vernum += ".SP2";
               }

            vernum += "   Build: " + info.ProductVersion;

            ZWLibrary.ZWPrinter.NewLine();
            ZWLibrary.ZWPrinter.Print(vernum);
            // The assembly is found through a type it defines, so the path printed is the file the
            // runtime actually loaded that type from.
            Assembly ZWLAssem = Assembly.GetAssembly(typeof(ZWLibrary.ZWPrinter));
            FileVersionInfo ZWLinfo = FileVersionInfo.GetVersionInfo(ZWLAssem.Location);
            
            ZWLibrary.ZWPrinter.NewLine();
            ZWLibrary.ZWPrinter.Print("ZWLibrary:   build: " + ZWLinfo.ProductVersion  + "   location: "+ ZWLAssem.Location);
          }
      }
}
