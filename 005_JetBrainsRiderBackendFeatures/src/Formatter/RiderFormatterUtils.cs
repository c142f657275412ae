/*
 * Extension that converts a PSI Whitespace into the protocol RdWhitespace by copying its tab and
 * space counts.
 */
using JetBrains.MelbeTra.Psi.Impl.CodeStyle;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  public static class RiderFormatterUtils
  {
    public static RdWhitespace ToRdWhitespace(this Whitespace whitespace)
    {
      return new RdWhitespace(whitespace.Tabs, whitespace.Spaces);
    }
  }
}
