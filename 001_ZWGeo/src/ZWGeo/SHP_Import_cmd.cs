/*
 * Implements the Gis_Import command for subclasses, which supply the default options and the
 * libraries repository. Init shows the import dialog prefilled with the last confirmed options,
 * keeps the new ones and switches CMDECHO off. evaluate imports the chosen shapefile and applies
 * layer, labeling and fill decorators to what was drawn. finalize restores CMDECHO, zooms to
 * extents and regenerates. Run calls finalize after evaluate even when the importer fails to
 * initialize, so CMDECHO is restored either way.
 */
using GIS;
using GIS.CRC;
using GIS.GML.Import;
using GIS.GML.Import.Log;
using GIS.GML.Import.Log.FullReport;
using GIS.Gis;
using GIS.SHP.Import;
using System.Windows.Forms;
using ZwSoft.ZwCAD.Runtime;
using DotSpatial.Data;
using DotSpatial.Projections;
using ZWGIS;
using ZWGIS.Gis;
using Library;
using ZWLibrary;
using ZWGIS.GML.Import;
using ZWGIS.GML.Import.Log;
using ZWGIS.GML.ProjectionTransformer;
using ZWLibrary.DisplayOrder;
using ZW_CRS;

namespace ZWGeo
{
    public abstract class SHP_Import_cmd : ZWGeo_cmd
    {
        public override string cmdname()
        {
            return commandName;
        }

        ZWGIS.SHP_Importer importer;
        protected const string commandName = "Gis_Import";

        /// <summary>
        /// Static, so options confirmed in one run seed the dialog of the next; createOptions runs
        /// only while none are kept.
        /// </summary>
        static GIS.Shp.SHP_Import_options _options;
        protected virtual GIS.Shp.SHP_Import_options Options
        {
            get
            {
                if(_options == null)
                {
                    _options = createOptions();
                }
                return _options;
            }
            set
            {
                _options = value;
            }
        }
        protected abstract GIS.Shp.SHP_Import_options createOptions();


        ZWLibrary.ZWVariable cmdEcho = new ZWLibrary.ZWVariable("CMDECHO");
        int cmdEcho_mem;
        public override ErrorStatus Init()
        {
            ErrorStatus es = base.Init();
            if(es != ErrorStatus.OK)
            {
                return es;
            }

            var projs = NamedProjections.Read(ZWGeoApp.NamedProjectionsPath);

            var repo = LibrariesRepository;

            var opt = this.Options;
            using (ZWGis_Import_dlg dlg = new ZWGis_Import_dlg(projs, ZWGeoApp.PrjFilesPath,repo))
            {
                dlg.Options = opt;
                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    // On cancel, CMDECHO has not been touched yet, so Run can skip finalize
                    // safely.
                    return ErrorStatus.Cancel;
                }
                this.Options = dlg.Options;
            }

            // The previous CMDECHO value is saved before it is zeroed, so finalize can put it
            // back.
            cmdEcho_mem = cmdEcho.GetAsInt();
            cmdEcho.Set(0);
            return ErrorStatus.OK;
        }

        protected abstract GIS.ViewModel.ILibrariesRepo LibrariesRepository
        {
            get;
            set;
        }

        protected void evaluate(  )
        {
            importer = new ZWGIS.SHP_Importer(this.Options.SelectedPath, 
                new ZWGIS.SHP.Import.SHP_ImportLog(new ZWLibrary.Logger_Command(),commandName));

            importer.Options = Options;
            
            if (importer.Initialize() != ErrorStatus.OK)
            {
                return;
            }
            importer.Evaluate();
            // The decorators read importer.Drawn, Polygons and sf, so they can only be built after
            // Evaluate. Any of the three properties may hand null to Add.
            ZWGIS.ZWGisDecorators decorators = new ZWGIS.ZWGisDecorators(importer.Drawn);
            decorators.Add(LayerDecorator);
            decorators.Add(LabelingDecorator);
            decorators.Add(FillDecorator);
            decorators.Evaluate();
        }

        private ZWGIS.ZWGisDecorator LayerDecorator
        {
            get
            {
                var opts = Options.LayerOptions;
                // Modes other than IntoOne and ByField give no layer decorator.
                switch (opts.Mode)
                {
                    case GIS.SHP_Import_LayerOptions.LayeringMode.IntoOne:
                        return new SHP_Importer_LayerDecorator(opts.Layer);
                    case GIS.SHP_Import_LayerOptions.LayeringMode.ByField:
                        return new SHP_Importer_ByFieldLayerDecorator(opts.Layer, opts.RandomColors);
                    default:
                        return null;
                }
            }
        }

        private ZWGIS.ZWGisDecorator LabelingDecorator
        {
            get
            {
                if (this.Options.DrawLabels == false) return null;
                return new SHP_Importer_LabelingDecorator(this.Options.Labeling, importer.Polygons);
            }
        }

        private ZWGIS.ZWGisDecorator FillDecorator
        {
            get
            {
                if (this.Options.FillByHatches == false) return null;
                // Hatching applies only to polygon shapefiles; for any other feature type, or with
                // FillByHatches off, no fill decorator is made.
                if(importer.sf.FeatureType != FeatureType.Polygon) return null;
                return new SHP_Importer_FillDecorator(this.Options.Hatching, importer.Polygons);
            }
        }

        protected void finalize()
        {
            cmdEcho.Set(cmdEcho_mem);
            ZWLibrary.Zoom.Extends();
            ZWLibrary.Regen.Run();
        }

        public void Run()
        {
            if (Init() != ErrorStatus.OK)
            {
                return;
            }
            evaluate();
            finalize();
        }
    }
}
