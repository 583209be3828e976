/*
 * Exposes a Schedule along with Reset and Precalculate operations.
 */
namespace Events.Services
{
    public interface IScheduleCalculatorService
    {
        Schedule Schedule { get; }
        void Reset();
        void Precalculate();
    }
}
