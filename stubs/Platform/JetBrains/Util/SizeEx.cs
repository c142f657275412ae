// Stand-in for the vendor platform's helpers of sizes in bytes.
namespace JetBrains.Util
{
  public static class SizeEx
  {
    public static int Kilobytes(this int value) => value * 1024;
    public static int Megabytes(this int value) => value * 1024 * 1024;
  }
}
