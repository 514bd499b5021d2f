// Stands in for DotSpatial's EPSG database: the WKT of the few EPSG codes the plug-in asks for.
using System;
using System.Collections.Generic;

namespace DotSpatial.Projections
{
    /// <summary>WKT of the supported EPSG codes, built from their published parameters.</summary>
    internal static class EpsgTable
    {
        private const string Deg = "PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]";
        private const string Wgs84 = "GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563]]," + Deg + ",AUTHORITY[\"EPSG\",\"4326\"]]";
        private const string Etrs89 = "GEOGCS[\"ETRS89\",DATUM[\"European_Terrestrial_Reference_System_1989\",SPHEROID[\"GRS 1980\",6378137,298.257222101],TOWGS84[0,0,0,0,0,0,0]]," + Deg + ",AUTHORITY[\"EPSG\",\"4258\"]]";
        private const string Pulkovo58 = "GEOGCS[\"Pulkovo 1942(58)\",DATUM[\"Pulkovo_1942_58\",SPHEROID[\"Krassowsky 1940\",6378245,298.3],TOWGS84[33.4,-146.6,-76.3,-0.359,-0.053,0.844,-0.84]]," + Deg + ",AUTHORITY[\"EPSG\",\"4179\"]]";

        /// <summary>
        /// Only these sixteen codes resolve in this stub, unlike DotSpatial, whose built-in
        /// database knows many more EPSG codes; any other code fails in FromEpsgCode.
        /// </summary>
        private static readonly Dictionary<int, string> wkt = new Dictionary<int, string>
        {
            [4326] = Wgs84,
            [2180] = Proj(2180, "ETRS89 / Poland CS92", Etrs89, "Transverse_Mercator", 0, 19, 0.9993, 500000, -5300000),
            [2176] = Proj(2176, "ETRS89 / Poland CS2000 zone 5", Etrs89, "Transverse_Mercator", 0, 15, 0.999923, 5500000, 0),
            [2177] = Proj(2177, "ETRS89 / Poland CS2000 zone 6", Etrs89, "Transverse_Mercator", 0, 18, 0.999923, 6500000, 0),
            [2178] = Proj(2178, "ETRS89 / Poland CS2000 zone 7", Etrs89, "Transverse_Mercator", 0, 21, 0.999923, 7500000, 0),
            [2179] = Proj(2179, "ETRS89 / Poland CS2000 zone 8", Etrs89, "Transverse_Mercator", 0, 24, 0.999923, 8500000, 0),
            [3120] = Proj(3120, "Pulkovo 1942(58) / Poland zone I", Pulkovo58, "Oblique_Stereographic", 50.625, 21 + 5 / 60.0, 0.9998, 4637000, 5467000),
            [2172] = Proj(2172, "Pulkovo 1942(58) / Poland zone II", Pulkovo58, "Oblique_Stereographic", 53 + 7 / 3600.0, 21 + 30 / 60.0 + 10 / 3600.0, 0.9998, 4603000, 5806000),
            [2173] = Proj(2173, "Pulkovo 1942(58) / Poland zone III", Pulkovo58, "Oblique_Stereographic", 53 + 35 / 60.0, 17 + 30 / 3600.0, 0.9998, 3501000, 5999000),
            [2174] = Proj(2174, "Pulkovo 1942(58) / Poland zone IV", Pulkovo58, "Oblique_Stereographic", 51 + 40 / 60.0 + 15 / 3600.0, 16 + 40 / 60.0 + 20 / 3600.0, 0.9998, 3703000, 5627000),
            [2175] = Proj(2175, "Pulkovo 1942(58) / Poland zone V", Pulkovo58, "Transverse_Mercator", 0, 18 + 57 / 60.0 + 30 / 3600.0, 0.999983, 237000, -4700000),
            [3333] = Proj(3333, "Pulkovo 1942(58) / Gauss-Kruger zone 3", Pulkovo58, "Transverse_Mercator", 0, 15, 1, 3500000, 0),
            [3334] = Proj(3334, "Pulkovo 1942(58) / Gauss-Kruger zone 4", Pulkovo58, "Transverse_Mercator", 0, 21, 1, 4500000, 0),
            [32633] = Proj(32633, "WGS 84 / UTM zone 33N", Wgs84, "Transverse_Mercator", 0, 15, 0.9996, 500000, 0),
            [32634] = Proj(32634, "WGS 84 / UTM zone 34N", Wgs84, "Transverse_Mercator", 0, 21, 0.9996, 500000, 0),
            [32635] = Proj(32635, "WGS 84 / UTM zone 35N", Wgs84, "Transverse_Mercator", 0, 27, 0.9996, 500000, 0),
        };

        /// <summary>The WKT of an EPSG code; throws KeyNotFoundException for a code not in the table.</summary>
        internal static string Wkt(int code) => wkt[code];

        private static string Proj(int code, string name, string geog, string method, double lat0, double lon0, double k, double fe, double fn) =>
            FormattableString.Invariant($"PROJCS[\"{name}\",{geog},PROJECTION[\"{method}\"],PARAMETER[\"latitude_of_origin\",{lat0:R}],PARAMETER[\"central_meridian\",{lon0:R}],PARAMETER[\"scale_factor\",{k:R}],PARAMETER[\"false_easting\",{fe}],PARAMETER[\"false_northing\",{fn}],UNIT[\"metre\",1],AUTHORITY[\"EPSG\",\"{code}\"]]");
    }
}
