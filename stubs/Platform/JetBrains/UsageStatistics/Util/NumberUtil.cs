// Stand-in for the vendor platform's NumberUtil: sizes in bytes.
namespace JetBrains.UsageStatistics.Util
{
  public static class NumberUtil
  {
    public static long Gigabytes(long value) => value * 1024 * 1024 * 1024;
  }
}
