// Stand-in for the profiling engine's TickTimeConverter: converts the snapshot clock's ticks to
// nanoseconds and back at its rate.
namespace JetBrains.Common.Util.Units
{
  public sealed class TickTimeConverter
  {
    public TickTimeConverter(ulong ticksPerSecond) { TicksPerSecond = ticksPerSecond; }

    public ulong TicksPerSecond { get; }

    public double ToNanoseconds(double ticks) => ticks * 1_000_000_000d / TicksPerSecond;

    public double ToTicks(double nanoseconds) => nanoseconds * TicksPerSecond / 1_000_000_000d;
  }
}
