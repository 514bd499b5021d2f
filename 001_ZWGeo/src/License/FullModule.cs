/*
 * Module whose name is "Full", unlike the base module's empty name.
 */
namespace License
{
    public class FullModule : AppModule
    {
        public override string ToString()
        {
            return "Full";
        }
    }
}
