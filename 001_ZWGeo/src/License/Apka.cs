namespace License
{
    /// <summary>
    /// Application name, version and module that a licence is read for.
    /// </summary>
    public class Apka
    {
        protected string _app;
        protected string _ver;
        protected AppModule _module;

        public Apka()
        {
            _module = new AppModule();
        }

        public Apka(Apka other)
        {
            _app = other._app;
            _ver = other._ver;
            _module = other._module;
        }

        public AppModule GetModule()
        {
            return _module;
        }
    }
}
