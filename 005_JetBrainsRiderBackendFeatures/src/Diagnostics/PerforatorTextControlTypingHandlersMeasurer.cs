/*
 * Feeds the duration of each typing-handler run, in milliseconds, to a hotspot watchdog that
 * tracks the 99th, 95th and 90th percentiles. The component is marked for the performance-testing
 * zone.
 */
using System;
using JetBrains.Application;
using JetBrains.Application.Logging;
using JetBrains.Application.Parts;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Backend.Env;
using JetBrains.Lifetimes;
using JetBrains.TextControl;
using JetBrains.Util.Logging;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
  [ZoneMarker(typeof(IPerfTestingZone))]
  public class PerforatorTextControlTypingHandlersMeasurer
  {
    public PerforatorTextControlTypingHandlersMeasurer(Lifetime lifetime, TextControlTypingHandlers typingHandlers)
    {
      {
        var watchdog = new HotspotWatchdog(lifetime, Logger.GetLogger(typingHandlers.GetType()), "TextControlTypingHandlers.Type")
          .WithQuantile(0.99)
          .WithQuantile(0.95)
          .WithQuantile(0.9);
        // The subscription and the watchdog both end with the solution lifetime.
        typingHandlers.TypeFinished.Advise(lifetime, (TimeSpan timespan) =>
        {
          watchdog.AddValue(timespan.TotalMilliseconds, null);
        });
      }
    }
  }
}
