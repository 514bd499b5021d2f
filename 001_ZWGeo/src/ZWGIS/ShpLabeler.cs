using System;
using GIS;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWGIS
{
    /// <summary>
    /// Labels the items with their data as the options say.
    /// </summary>
    public class ShpLabeler
    {
        public ShpLabeler(Label_options options) { }

        public ObjectIdCollection Items { get; set; }

        public void Run()
        {
            throw new NotImplementedException("[gis] ShpLabeler.Run");
        }
    }
}
