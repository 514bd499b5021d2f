/*
 * Extension method that maps each of the fifteen listed CSSystem types to a DotSpatial
 * ProjectionInfo built from a fixed EPSG code. Any other system yields null, and so does a null
 * system because every is test fails. The tests run in order and the first match wins, so a
 * subclass of a listed type gets that type's code. Callers must handle the null result before they
 * project anything.
 */
using CSCalculator;
using DotSpatial.Projections;
namespace ZWCSCalculator
{
    public static class CSSystemToProjection
    {
        public static ProjectionInfo Projection(this CSSystem system)
        {
            // Example: a CS1992 instance fails the four CS2000 tests and returns the projection
            // built from 2180.
            if (system is CS2000_15) {
                return ProjectionInfo.FromEpsgCode(2176);
            }
            if (system is CS2000_18) {
                return ProjectionInfo.FromEpsgCode(2177);
            }
            if (system is CS2000_21) {
                return ProjectionInfo.FromEpsgCode(2178);
            }
            if (system is CS2000_24) {
                return ProjectionInfo.FromEpsgCode(2179);
            }
            if (system is CS1992) {
                return ProjectionInfo.FromEpsgCode(2180);
            }
            if (system is CS1965_1) {
                return ProjectionInfo.FromEpsgCode(3120);
            }
            if (system is CS1965_2) {
                return ProjectionInfo.FromEpsgCode(2172);
            }
            if (system is CS1965_3) {
                return ProjectionInfo.FromEpsgCode(2173);
            }
            if (system is CS1965_4) {
                return ProjectionInfo.FromEpsgCode(2174);
            }
            if (system is CS1965_5) {
                return ProjectionInfo.FromEpsgCode(2175);
            }
            if (system is CS1942_15) {
                return ProjectionInfo.FromEpsgCode(3333);
            }
            if (system is CS1942_21) {
                return ProjectionInfo.FromEpsgCode(3334);
            }
            if (system is CSUTM_33) {
                return ProjectionInfo.FromEpsgCode(32633);
            }
            if (system is CSUTM_34) {
                return ProjectionInfo.FromEpsgCode(32634);
            }
            if (system is CSUTM_35) {
                return ProjectionInfo.FromEpsgCode(32635);
            }
            // CSNullSystem has no projection.
            return null;
        }
    }
}
