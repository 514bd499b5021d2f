/*
 * Keeps the base state's answer, so an expired licence reports inactive.
 */
namespace License
{
    public class ExpiredState : LicenseStateComponent
    {
    }
}
