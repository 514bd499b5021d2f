namespace GIS
{
    /// <summary>
    /// The shared GIS strings, from the GIS language pack.
    /// </summary>
    class Gis_Texts : Library.ITextProvider
    {
        public string get(string ID)
        {
            return ZWGIS.ZWGis_Text.Get(ID);
        }
    }
}
