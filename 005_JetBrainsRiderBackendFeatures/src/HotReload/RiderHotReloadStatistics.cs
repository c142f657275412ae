/*
 * Records hot reload usage events from the host's signal into a JSON array and attaches that array
 * to usage-statistics logs under "ds". Each event is appended under myEventsLock, and
 * ProcessSolutionStatistics swaps arrays under the same lock.
 */
using System;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.UsageStatistics;
using Newtonsoft.Json.Linq;

namespace JetBrains.Rider.Backend.Features.HotReload
{
  [SolutionComponent]
  public class RiderHotReloadStatistics : IActivityLogContributorSolutionComponent
  {
    private JArray myEvents = new JArray();
    private readonly object myEventsLock = new object();
    /// <summary>
    /// True until the first log is composed; it selects which branch ProcessSolutionStatistics
    /// takes.
    /// </summary>
    private bool myInitializedByRegister = true;

    public RiderHotReloadStatistics(Lifetime lifetime, HotReloadHost hotReloadHost) {
      hotReloadHost.LogHotReloadStatistics.Advise(lifetime, statisticsEvent => {
        // Each event is stored compactly: "i" holds the usage kind code and "r" holds the applying
        // result code.
        var anEvent = new JObject
          {{"i", ToInt(statisticsEvent.Kind)}, {"r", ToInt(statisticsEvent.ApplyingResult)}};

        lock (myEventsLock)
          myEvents.Add(anEvent);
      });
    }

    public void ProcessSolutionStatistics(JObject log)
    {
      lock (myEventsLock)
      {
        if (myInitializedByRegister)// report to GA first time when HotReload model is initialized in the backend
        {
          log["ds"] = CreateContainer(myEvents);
          myInitializedByRegister = false;
        }
        else // starting from second session. It's safe to create new logs part because previous was already composed and sent
        {
          // The fresh array is attached to this log and also becomes myEvents, so events arriving
          // after this call fill the array already referenced by this log.
          var newEvents = new JArray();
          log["ds"] = CreateContainer(newEvents);
          myEvents = newEvents;
        }
      }
    }

    [NotNull]
    private static JArray CreateContainer([NotNull] JArray events)
    {
      // The container shape is an array with one object whose "enc" property holds the events,
      // e.g. [{"enc":[{"i":1,"r":0}]}].
      var ds = new JArray();
      var aTable = new JObject();
      ds.Add(aTable);
      aTable["enc"] = events;
      return ds;
    }

    /// <summary>
    /// Result codes run from 0 (Success) to 4 (ExceptionOccurred); any other value throws.
    /// </summary>
    private static byte ToInt(HotReloadApplyingResult applyingResult)
    {
      switch (applyingResult)
      {
        case HotReloadApplyingResult.Success:
          return 0;
        case HotReloadApplyingResult.PartialChangesApplied:
          return 1;
        case HotReloadApplyingResult.NothingToApply:
          return 2;
        case HotReloadApplyingResult.TooComplicatedChanges:
          return 3;
        case HotReloadApplyingResult.ExceptionOccurred:
          return 4;
      }

      throw new ArgumentOutOfRangeException(nameof(applyingResult), applyingResult, null);
    }

    /// <summary>
    /// Kind codes run from 1 to 3, and unknown kinds throw.
    /// </summary>
    private static byte ToInt(HotReloadUsageKind kind)
    {
      switch (kind)
      {
        case HotReloadUsageKind.HotReloadClick:
          return 1;
        case HotReloadUsageKind.MenuButtonClick:
          return 2;
        case HotReloadUsageKind.ButtonPopupMenuClick:
          return 3;
      }

      throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
    }
  }
}
