/*
 * The licence kind that CodeComponent.GetLicType returns for every code.
 */
namespace License
{
    public class LicUnknown : LicTypes
    {
    }
}
