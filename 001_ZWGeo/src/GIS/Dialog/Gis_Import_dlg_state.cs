namespace GIS.Dialog
{
    /// <summary>
    /// What an import dialog keeps between its runs.
    /// </summary>
    public class Gis_Import_dlg_state
    {
    }
}
