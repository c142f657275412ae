/*
 * Which server bitness is acceptable: Any, Only32Bit or Only64Bit.
 */
using JetBrains.Application;
using JetBrains.Diagnostics;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Web.WebServerPathFinders
{
  public enum IisExpressKind
  {
    Any, Only32Bit, Only64Bit
  }
}
