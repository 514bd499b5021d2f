/*
 * Works out an application's license from two values read through Rejestr.Read, a license code and
 * an encoded installation date, under a key built from application, version and module. Check
 * reads both, then derives type, expiration and state. When the result is not active for a
 * specific module, it repeats the whole read for the full module and adopts that reader's results.
 * Until Check runs, the getters return the unknown and unlimited defaults set in the constructor.
 */
using ZWLibrary;

namespace UserPC
{
    using License;
    using Library;
    using System;

    public class LicenseReader : Apka
    {

        private LicTypes _lictype;
        private LicenseStateComponent _licstate;
        private License.TimeLicComponent _licexpiration;
        private CodeComponent _code;
        private DateTime _instalationDate;

        public LicenseReader(Apka app)
            : base(app)
        {
            _licstate = new UnKnownState();
            _code = new CodeComponent();
            _lictype = new LicUnknown();
            _licexpiration = new UnlimitedLic();
        }

        public LicTypes GetLicType()
        {
            return _lictype;
        }

        public LicenseStateComponent GetState()
        {
            return _licstate;
        }

        public TimeLicComponent GetExpirationDate()
        {
            return _licexpiration;
        }
        public CodeComponent GetCode()
        {
            return _code;
        }

        public void Check()
        {
            readTheCode();
            readInstalationDate();
            encodeLic();
            if (_licstate.IsActive())
            {
                return;
            }
            if (this._module is FullModule)
            {
                return;
            }
            // The nested reader has FullModule, so its own Check stops at the branch above and
            // cannot recurse further; its installation date is not copied back.
            LicenseReader lr = new LicenseReader(this);
            lr._module = new FullModule();
            lr.Check();
            this._lictype = lr._lictype;
            this._licstate = lr._licstate;
            this._licexpiration = lr._licexpiration;
            this._code = lr._code;
        }

        private void readTheCode()
        {
            try
            {
                // Any exception is caught below and only logged, leaving _code unchanged.
                string CodeString = Rejestr.Read(getRegPath(), "c");
                this._code = new CodeComponent(CodeString);
            }
            catch (Exception E)
            {
                Console.WriteLine(E.Message);
            }

        }

        private LicenseStateComponent GetLicState()
        {
            return _licstate;
        }

        private TimeLicComponent GetTimeLic()
        {
            return _licexpiration;
        }

        private string getRegPath()
        {
            // Builds the key under SOFTWARE from app and version, and appends the module's text as
            // a subkey only when it is non-empty.
            string path = @"SOFTWARE\BRAMETIX\" + this._app.ToString() + @"\" + this._ver.ToString();
            if (this._module.ToString().Length != 0)
            {
                path = path + @"\" + this._module.ToString();
            }
            return path;
        }
        private void readInstalationDate()
        {

            try
            {
                string instalationDate = Rejestr.Read(getRegPath(), "t");
                // A parse or date error is caught below, leaving _instalationDate at its default
                // value.
                encodeInstalationDate(instalationDate);
            }
            catch (Exception E)
            {
                Console.WriteLine(E.Message);
            }
            

        }
        private void encodeInstalationDate(string instalationDate)
        {

            // The stored hex digits are reversed before parsing, so the text CBA parses as 0xABC.
            instalationDate = instalationDate.Reverse();
            long hex = UIMath.HexToDec(instalationDate);
            // The parsed number is read as decimal digits YYYYMMDD: year = v / 10000, month = the
            // next two digits, day = the last two. An invalid month or day makes the DateTime
            // constructor throw.
            int year = (int)(hex / (100 * 100));
            int month = (int)((hex % (100 * 100)) / 100);
            int day = (int)((hex % (100 * 100)) % 100);
            _instalationDate = new DateTime(year, month, day);
        }

        private void encodeLic()
        {
            this._lictype = this._code.GetLicType();
            if (this._lictype is LicUnknown)
            {
                return;
            }

            CodeExploded codeexlp = new CodeExploded(this._code.ToString());
            // When reading the full module, a code whose application module is not full is
            // ignored, leaving state and expiration unchanged.
            if (this._module is FullModule && !(codeexlp.GetApp().GetModule() is FullModule))
            {
                return;
            }
            this._licexpiration = this._code.GetTime();
            if (this._licexpiration is TimeBoxedLic)
            {
                TimeBoxedLic timeBoxed = (TimeBoxedLic)this._licexpiration;
                timeBoxed.SetInstalationDate(this._instalationDate);
                TimeSpan licPeriod = timeBoxed.getLicensePeriod();
                // Past expiration gives Expired, and within 15 days before it gives Expiring.
                // Otherwise, and for any license that is not time-boxed, the state is Active.
                if (DateTime.UtcNow > timeBoxed.ExpirationDate())
                {
                    _licstate = new ExpiredState();
                    return;
                }
                if (DateTime.UtcNow > (timeBoxed.ExpirationDate() - (new TimeSpan(15, 0, 0, 0))))
                {
                    _licstate = new ExpiringState();
                    return;
                }
                
            }
            _licstate = new ActiveState();
        }
    }
}
