/*
 * Wraps a settings object for display and tags each property with category, description and
 * display-name keys that name string resources rather than literal text. Two properties belong to
 * the view category and one to export. GetSettings hands back the same wrapped instance it was
 * given.
 */
namespace QUATEZO
{
    using GIS;
    using System.ComponentModel;

    /// <summary>
    /// Exposes QUATEZO_Settings to a property grid; every property reads and writes straight through to
    /// the wrapped settings object, so edits take effect without a save step.
    /// </summary>
    public class QUATEZO_Settings_View
    {
        /// <summary>
        /// The instance passed in is stored as is, so any other holder of that object sees edits
        /// made through this view.
        /// </summary>
        QUATEZO_Settings _sets;
        public QUATEZO_Settings_View(QUATEZO_Settings sts)
        {
            _sets = sts;
        }
        /// <summary>
        /// These values are resource identifiers, not the text a user reads.
        /// </summary>
        protected const string VIEW_CAT = "IDS_ViewCategoryLabel";
        protected const string EXPORT_CAT = "IDS_ExportCategoryLabel";
        protected const string DECSEPARATOR_DESCRIPTION ="IDS_Dec_Separator_Dscription";
        protected const string DECSEPARATOR_NAME = "IDS_Dec_Separator_Name";
        protected const string DECPLACES_DESCRIPTION= "IDS_Dec_Places_Dscription";
        protected const string DECPLACES_NAME = "IDS_Dec_Places_Name";
        protected const string COLUMN_DESCRIPTION = "IDS_Column_Separator_Dscription";
        protected const string COLUMN_NAME = "IDS_Column_Separator_Name";
        /// <summary>
        /// The view name DecSeparator maps to the settings member DecimalSeparator.
        /// </summary>
        [Category(VIEW_CAT)]
        [Description(DECSEPARATOR_DESCRIPTION)]
        [DisplayName(DECSEPARATOR_NAME)]
        public string DecSeparator { get { return _sets.DecimalSeparator; } set { _sets.DecimalSeparator = value; } }
        /// <summary>
        /// There is no range check here, so any int entered in the grid passes straight to
        /// DecimalPrecision.
        /// </summary>
        [Category(VIEW_CAT)]
        [Description(DECPLACES_DESCRIPTION)]
        [DisplayName(DECPLACES_NAME)]
        public int DecPlaces { get { return _sets.DecimalPrecision; } set { _sets.DecimalPrecision = value; } }

        [Category(EXPORT_CAT)]
        [Description(COLUMN_DESCRIPTION)]
        [DisplayName(COLUMN_NAME)]
        public string ColumnSeparator { get { return _sets.ColumnSeparator; } set { _sets.ColumnSeparator = value; } }

        internal QUATEZO_Settings GetSettings()
        {
            return _sets;
        }
    }
}
