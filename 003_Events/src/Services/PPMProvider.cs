/*
 * Supplies per-minute DP and pixel scales plus a header height.
 */
namespace Events.Services
{
    public interface PPMProvider
    {
        float DPInMinute { get; }

        float PixelsInMinute { get; }

        int HeaderHeight { get; }
    }
}
