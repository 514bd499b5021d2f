namespace QUATEZO
{
    public static class QUATEZO_Start
    {
        /// <summary>
        /// Joins the active drawing's events to the mediator and shows the QUATEZO tab.
        /// </summary>
        public static void Run()
        {
            QUATEZO_DWG dwg = new QUATEZO_DWG();
            dwg.Mediator = QUATEZO_Module.mediator;
            QUATEZO_Module.Start();
        }
    }
}
