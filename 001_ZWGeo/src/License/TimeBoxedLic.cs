using System;

namespace License
{
    /// <summary>
    /// A licence valid for a period counted from the installation date.
    /// </summary>
    public class TimeBoxedLic : TimeLicComponent
    {
        private DateTime _instalationDate;
        private TimeSpan _period;

        public void SetInstalationDate(DateTime date)
        {
            _instalationDate = date;
        }

        public TimeSpan getLicensePeriod()
        {
            return _period;
        }

        public DateTime ExpirationDate()
        {
            return _instalationDate + _period;
        }

        public override string ToString()
        {
            return ExpirationDate().ToShortDateString();
        }
    }
}
