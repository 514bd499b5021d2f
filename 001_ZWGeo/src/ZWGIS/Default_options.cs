using GIS;

namespace ZWGIS
{
    /// <summary>
    /// Label options of the first SHP_Label run in a session: the drawing's standard text style.
    /// </summary>
    public class Default_options : Label_options
    {
        public Default_options()
        {
            StyleName = "Standard";
        }
    }
}
