/*
 * Contract that decides whether a drawn marker's event data passes a fit test.
 */
namespace ZWGeo.Markers
{
    public interface IMinDistProvider
    {
        bool Fits(MarkerDrawnEventArgs eventInfo);
    }
}
