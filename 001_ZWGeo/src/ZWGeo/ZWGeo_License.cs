/*
 * Wraps a LicenseReader for ZWGeo and reports whether the license is active, its state and a
 * readable summary. IsActive rechecks the license each time it is called. GetState returns the
 * state from the last check without rechecking. ToString calls IsActive first, so the state,
 * expiry and type it reports come from a fresh check.
 */
using System.Linq;
using System.Text;
using UserPC;
using License;

namespace ZWGeo
{
    public class ZWGeo_License : ILicense
    {
        LicenseReader reader;

        public ZWGeo_License()
        {
            reader = new LicenseReader(new Aktywator.ZWGeo2026());
        }


        /// <summary>
        /// Read licence and check if ZWGeo is active
        /// </summary>

        public override bool IsActive()
        {
            reader.Check();
            LicenseStateComponent state = reader.GetState();
            // Only an ActiveState counts as active. Every other state makes IsActive return false.
            if (state is ActiveState)
                return true;
            else
                return false;
        }


        /// <summary>
        /// returns license state
        /// </summary>
        public LicenseStateComponent GetState()
        {
           return reader.GetState();
        }

        /// <summary>
        /// returns information about license  as a string
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("License ");
            // An inactive license reads "Expired" whatever its actual state. Another state, such
            // as ExpiringState, then adds " Expiring".
            sb.Append(IsActive() == true ? "IsActive" : "Expired");

            if (GetState() is ExpiringState)
                sb.Append(" Expiring");

            TimeLicComponent timeLic = reader.GetExpirationDate();
            if (timeLic is UnlimitedLic)
                sb.Append(" unlimited");
            if (timeLic is TimeBoxedLic)
                sb.Append(" valid until " + timeLic.ToString());

            LicTypes licType = reader.GetLicType();

            string typeStr;
            // For example, an active commercial license with no time limit reads "License IsActive
            // unlimited for commercial uses".
            if (licType is LicCommercial)
                typeStr = "for commercial uses";
            else if (licType is LicReseller)
                typeStr = "not for resell";
            else if (licType is LicTest)
                typeStr = "testing";
            else if (licType is LicEdu)
                typeStr = "for educational purposes";
            else
                typeStr = "license unknown";

            sb.Append(" " + typeStr);

            return sb.ToString();
        }
    }
}
