// Stand-in for the vendor platform's NumberUtil: bounds of numbers, and sizes in bytes.
namespace JetBrains.Util
{
  public static class NumberUtil
  {
    /// <summary>The value, or the bound where the value is above it.</summary>
    public static int AtMost(int value, int bound) => value > bound ? bound : value;

    public static long Gigabytes(long value) => value * 1024 * 1024 * 1024;
  }
}
