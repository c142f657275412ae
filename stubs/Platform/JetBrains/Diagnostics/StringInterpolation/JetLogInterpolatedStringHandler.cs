// Stand-in for the vendor platform's interpolated-string logging namespace: the stand-in loggers
// take formatted strings, so an interpolated message is formatted before it is logged and this
// namespace holds nothing that the code calls.
namespace JetBrains.Diagnostics.StringInterpolation
{
  public static class JetLogInterpolatedStringHandler
  {
  }
}
