using System;
using System.Globalization;
using System.Linq;
using Library;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;
using ZWLibrary.Readers;

namespace ZWGIS.SHP.services
{
    /// <summary>
    /// Elevation taken from a data field that the user picks for the items, as a keyword of the
    /// items' field names. A value that is missing or not a number gives NaN. Elevation reads
    /// through the top transaction.
    /// </summary>
    public class ElevationBySHPAttributeSelected : IElevationProvider
    {
        private ITextProvider texts;
        private string attribute;

        public ElevationBySHPAttributeSelected(ITextProvider texts)
        {
            this.texts = texts;
        }

        /// <summary>
        /// InvalidInput when the items hold no data; Cancel when the user cancels.
        /// </summary>
        public ErrorStatus Init(ObjectIdCollection items, Transaction tr)
        {
            PromptKeywordOptions o = new PromptKeywordOptions(texts.get("IDS_ElevationByData_SelectAttribute_prompt"));
            foreach (ShpEntity e in ShpEntities.Create(items, tr))
                foreach (string a in e.Attributes)
                    if (o.Keywords.Cast<Keyword>().All(k => k.GlobalName != a))
                        o.Keywords.Add(a);
            if (o.Keywords.Count == 0)
            {
                ZWPrinter.Print(texts.get("IDS_GisData_NoData_Warning"));
                return ErrorStatus.InvalidInput;
            }
            PromptResult r = Application.DocumentManager.MdiActiveDocument.Editor.GetKeywords(o);
            if (r.Status != PromptStatus.OK)
                return ErrorStatus.Cancel;
            attribute = r.StringResult;
            return ErrorStatus.OK;
        }

        public double Elevation(Entity entity)
        {
            ShpEntity e = ShpEntityFactory.Create(entity.ObjectId, entity.Database.TransactionManager.TopTransaction);
            object v = null;
            if (e != null && e.Data != null)
                e.Data.TryGetValue(attribute, out v);
            if (v is double || v is int)
                return Convert.ToDouble(v);
            double d;
            return double.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture)?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.NaN;
        }
    }
}
