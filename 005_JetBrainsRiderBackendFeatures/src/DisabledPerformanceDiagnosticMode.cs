/*
 * Reports performance diagnostic mode as always off; it is the fallback shell component when no
 * other implementation hides it.
 */
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.RdBackend.Common.Features;
using JetBrains.Rider.Backend.Env;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features
{
  [ShellComponent]
  public class DisabledPerformanceDiagnosticMode : IPerformanceDiagnosticMode
  {
    public bool IsEnabled() => false;
  }
}
