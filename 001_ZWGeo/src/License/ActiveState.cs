/*
 * A licence state whose IsActive always answers true; ExpiringState inherits this.
 */
namespace License
{
    public class ActiveState : LicenseStateComponent
    {
        public override bool IsActive()
        {
            return true;
        }
    }
}
