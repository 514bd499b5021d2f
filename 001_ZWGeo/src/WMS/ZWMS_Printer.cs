/*
 * Routes each WMS message to ZWPrinter, printing it on a fresh line.
 */
namespace WMS
{
    public class ZWMS_Printer : Printer
    {
        public override void Print(string msg)
        {
            ZWLibrary.ZWPrinter.NewLine();
            ZWLibrary.ZWPrinter.Print(msg);
        }
    }
}
