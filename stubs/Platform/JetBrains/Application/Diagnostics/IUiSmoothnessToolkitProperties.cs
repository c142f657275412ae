// Stand-in for the vendor platform's IUiSmoothnessToolkitProperties: the settings of the UI
// smoothness watchdog.
using System;
using JetBrains.DataFlow;

namespace JetBrains.Application.Diagnostics
{
  public interface IUiSmoothnessToolkitProperties
  {
    IProperty<bool> IsEnabled { get; }
    IProperty<TimeSpan> CollectDumpDelay { get; }
  }
}
