/*
 * Marker type for one licence kind; it adds no members or behaviour.
 */
namespace License
{
    public class LicEdu : LicTypes
    {
    }
}
