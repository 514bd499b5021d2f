/*
 * Licence kind with no members of its own, told apart by type.
 */
namespace License
{
    public class LicReseller : LicTypes
    {
    }
}
