namespace WMS
{
    /// <summary>
    /// The WMS strings of WMS_LP.dll as a text provider for the panel and dialogs.
    /// </summary>
    class WMS_Text : Library.ITextProvider
    {
        public string get(string ID)
        {
            return ZWMS.WMS_Text.Get(ID);
        }
    }
}
