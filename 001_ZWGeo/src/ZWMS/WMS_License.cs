/*
 * Gives the WMS module its own name for the shared ZWGeo license.
 */
namespace ZWMS
{
    public class WMS_License : ZWGeo.ZWGeo_License
    {
    }
}
