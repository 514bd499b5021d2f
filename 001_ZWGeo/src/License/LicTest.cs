/*
 * Another memberless licence kind; code can only test for its type.
 */
namespace License
{
    public class LicTest : LicTypes
    {
    }
}
