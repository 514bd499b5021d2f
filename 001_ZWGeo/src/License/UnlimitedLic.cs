/*
 * Time limit with no end date, returned by CodeComponent.GetTime for every code.
 */
namespace License
{
    public class UnlimitedLic : TimeLicComponent
    {
    }
}
