// Stand-in for the vendor platform's resource strings of the profiling tools: each key the code
// reads, with its own name as value.
namespace JetBrains.Common.Util.Resources
{
  public static class Strings
  {
    public static string OpenSnapshotUtil_UnsupportedFormat => "OpenSnapshotUtil_UnsupportedFormat";
  }
}
