/*
 * Licence kind marker with no members; only its type tells kinds apart.
 */
namespace License
{
    public class LicCommercial : LicTypes
    {
    }
}
