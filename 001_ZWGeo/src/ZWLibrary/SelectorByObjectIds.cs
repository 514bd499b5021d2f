namespace ZWLibrary
{
    public static class SelectorByObjectIds
    {
        /// <summary>
        /// Makes the ids the pick set of the active document.
        /// </summary>
        public static void Select(ZwSoft.ZwCAD.DatabaseServices.ObjectIdCollection ids)
        {
            SSGet.SetSelected(ids);
        }
    }
}
