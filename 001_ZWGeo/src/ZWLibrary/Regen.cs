namespace ZWLibrary
{
    public static class Regen
    {
        /// <summary>
        /// Regenerates the drawing of the active document.
        /// </summary>
        public static void Run()
        {
            ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.Regen();
        }
    }
}
