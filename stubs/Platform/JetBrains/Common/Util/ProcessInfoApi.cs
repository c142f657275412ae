// Stand-in for the vendor platform's ProcessInfoApi: the machine's high-resolution monotonic clock,
// which every process reads alike (the profiling collector stamps its events with it).
namespace JetBrains.Common.Util
{
  public static class ProcessInfoApi
  {
    public static long QpcTimestamp => System.Diagnostics.Stopwatch.GetTimestamp();

    public static long QpcFrequency => System.Diagnostics.Stopwatch.Frequency;
  }
}
