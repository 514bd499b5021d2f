/*
 * Manual test command that builds a complete WMS request by hand and runs the import on it:
 * version 1.3.0, a 4096 by 2152 PNG, four named layers, the CRS for EPSG code 2180, a fixed
 * bounding box and default styles. The importer writes under a fixed local folder, uses a single
 * image size of 2048 and logs to the debug logger. Initialize must run before Evaluate.
 */
using System;
using System.Collections.Generic;
using WMS;
using ZwSoft.ZwCAD.Runtime;
using Library;
using DotSpatial.Projections;
using ZWGIS.WMS;
using GIS.Model;
using GIS.Utils;
using ZWLibrary;

namespace ZWGeo.Tests
{
    class WMS_ManualTest
    {
        /// <summary>
        /// Transparent lets the test be started while another command is in progress.
        /// </summary>
        [CommandMethod("TestWMS", CommandFlags.Transparent)]
        public static void TestWMS()
        {
            var p = new WMS_SelectedParams();
            var cap = new WMSCapabilities();

            cap.Server = new WMSServer("https://integracja01.gugik.gov.pl/cgi-bin/KrajowaIntegracjaEwidencjiGruntow");
            cap.Version = new WMS_Ver1_3_0();
            p.Capabilities= cap;
            p.Image = new WMSPng(4096,  2152);

            var layers = new List<IGisLayer>();
            layers.Add(new GisLayer("budynki"));
            layers.Add(new GisLayer("dzialki"));
            layers.Add(new GisLayer("kontury"));
            layers.Add(new GisLayer("numery_dzialek"));
            p.Layers = new GisLayers(layers);
            p.CRS = new WMSEPSG_fixed(cap.Version, ProjectionInfo.FromEpsgCode(2180));

            p.Range = new BBox(
                5790017.41,
                5531623.565,
                5790102.462,
                5531665.7079);
            p.Styles = new WMSStyles();

            var path = @"b:\ZWGeo\2025\2.00\development\#530 error przy imporcie w obszarze";
            var imagesSizes = new List<int>() { 2048};
            var log = new GIS.Utils.GisImport_Log(new Library.Logger_Debug(), "TestWMS");
            var imp = new ZWWMS_Importer(p,path,imagesSizes,log );
            imp.Initialize();
            imp.Evaluate();
        }
    }
}
