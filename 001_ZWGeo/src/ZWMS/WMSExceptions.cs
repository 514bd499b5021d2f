/*
 * Represents a parameter labelled EXCEPTIONS whose value is the string given to the constructor,
 * for code consuming GisParam label and value pairs.
 */
namespace ZWMS
{
    public class WMSExceptions : GIS.Model.GisParam
    {
        private string _exceptionHandler;

        public WMSExceptions(string exceptionHandler)
        {
            _exceptionHandler = exceptionHandler;
        }

        public override string Label()
        {
            return "EXCEPTIONS";
        }

        public override string Value()
        {
            return _exceptionHandler;
        }
    }
}
