/*
 * Reports a license as expired, expiring or active by comparing the current UTC time with a stored
 * cutoff; the subclass fixes that cutoff to one set date.
 */
namespace License
{
    public class FixedLicense
    {
        #region FIELDS
        private System.DateTime _deathline;
        #endregion

        #region CONSTRUCTORS
        public FixedLicense(System.DateTime timestamp)
        {
            _deathline = timestamp;
        }
        #endregion

        public void Check()
        {
        }
        public LicenseStateComponent GetState()
        {
            if (System.DateTime.UtcNow > _deathline)
                return new ExpiredState();
            // The last 15 days before the cutoff count as expiring: with 10 days left this branch
            // is taken, while with 20 left ActiveState is returned.
            if (System.DateTime.UtcNow > _deathline - new System.TimeSpan(15, 0, 0, 0))
                return new ExpiringState();
            return new ActiveState();
        }
        public bool IsActive()
        {
            // An expiring license still counts as active; only the expired state returns false.
            if (GetState() is ExpiredState) return false;
            return true;
        }
    }

    public class FixedLicenseToTheEndOf2022 : FixedLicense
    {
        public FixedLicenseToTheEndOf2022()
            : base(new System.DateTime(2022, 12, 30, 0, 0, 0))
        {

        }
    }
}
