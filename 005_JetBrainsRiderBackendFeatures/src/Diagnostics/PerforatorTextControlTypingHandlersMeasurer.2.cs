/*
 * Feeds the duration of every finished typing handler pass into a hotspot watchdog. The watchdog
 * tracks the 99th, 95th and 90th percentiles under the "TextControlTypingHandlers.Type" name,
 * using the logger for the handlers' type.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Logging;
using JetBrains.Application.Parts;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Env;
using JetBrains.TextControl;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  [ZoneMarker(typeof(IPerfTestingZone))]
  public class PerforatorTextControlTypingHandlersMeasurer
  {
    public PerforatorTextControlTypingHandlersMeasurer(Lifetime lifetime, TextControlTypingHandlers typingHandlers)
    {
      var watchdog = new HotspotWatchdog(lifetime, Logger.GetLogger(typingHandlers.GetType()), "TextControlTypingHandlers.Type").WithQuantile(0.99).WithQuantile(0.95).WithQuantile(0.9);
      // Durations are converted to milliseconds before recording, and the subscription ends with
      // the component lifetime.
      typingHandlers.TypeFinished.Advise(lifetime, timespan => watchdog.AddValue(timespan.TotalMilliseconds)
        );
    }
  }
}
