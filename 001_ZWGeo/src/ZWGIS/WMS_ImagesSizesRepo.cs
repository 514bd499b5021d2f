/*
 * Reads WMS image sizes from Configuration\WMS_ImagesSizes.cfg under the application path, one
 * number per line. Each line is parsed with Convert.ToInt16, so a blank line, a non-numeric line
 * or a value above 32767 throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using WMS;
using ZWGeo;

namespace ZWGIS
{
    namespace WMS
    {
        class WMS_ImagesSizesRepo
        {
            internal List<int> Sizes()
            {
                List<int> result = new List<int>();
                File.ReadAllLines(Path).ToList().ForEach(t => result.Add(Convert.ToInt16(t)));
                return result;
            }

            protected virtual String Path { get { return ZWGeoApp.Path() + "Configuration\\WMS_ImagesSizes.cfg"; } }
        }
    }
}
