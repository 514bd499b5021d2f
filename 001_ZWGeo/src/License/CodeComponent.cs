namespace License
{
    /// <summary>
    /// The activation code. No code is recognised here: the type stays unknown and the time
    /// unlimited, so the licence is never active.
    /// </summary>
    public class CodeComponent
    {
        private string _code;

        public CodeComponent()
            : this("")
        {
        }

        public CodeComponent(string code)
        {
            _code = code;
        }

        public LicTypes GetLicType()
        {
            return new LicUnknown();
        }

        public TimeLicComponent GetTime()
        {
            return new UnlimitedLic();
        }

        public override string ToString()
        {
            return _code;
        }
    }
}
