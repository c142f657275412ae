/*
 * On every timer tick, turns the methods whose sampled time exceeds the threshold into hotspot
 * issues. A method gets one issue the first time it crosses the threshold. Later ticks only
 * replace its stored payload and update the duration metric of the issue already shown. When a
 * limit is set, the container keeps the longest hotspots, and the issue of a dropped one is
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DPA.Core.Session.Metadata;
using DPA.Core.Settings;
using DPA.Core.Util;
using DPA.Monitoring.AI;
using DPA.Monitoring.Services.Issues;
using JetBrains.Lifetimes;

namespace DPA.Monitoring.Services.EventHandlers.Hotspots
{
  /// <summary>
  /// On each tick, reports the methods the session spent more time in than the threshold as
  /// hotspots: one issue a method, its time kept up to date, and only the longest ones when the
  /// settings limit their number.
  /// </summary>
  public class HotspotsEventHandler
  {
    private readonly Dictionary<int, Hotspot> myHotspots = new Dictionary<int, Hotspot>();

    public HotspotsEventHandler(IMonitoringSessionDataContainer sessionDataContainer, IHotspotsProvider hotspotsProvider,
      IMonitoringSharedSettings settings, TimerService timerService, ClrSessionTickCalculator tickCalculator,
      ICallTree callTree, ISessionMetadata sessionMetadata, Lifetime lifetime)
    {
      // The limit is read once, here; int.MaxValue means no limit and no container. The comparer
      // orders by duration, longest first, and looks durations up in myHotspots, so an index must
      // be in the map before it is added to the container.
      var count = settings.PerformanceHotspotIssuesCount.Value;
      var limited = count == int.MaxValue ? null : new LimitedCountContainer<int>(count, (a, b) => myHotspots[b].Payload.Duration.CompareTo(myHotspots[a].Payload.Duration));
      timerService.Tick.Advise(lifetime, _ =>
      {
        // Ticks are skipped until sample ticks can be turned into dates.
        if (!tickCalculator.CanConvert) return;
        var threshold = settings.PerformanceHotspotInspectionThreshold.Value;
        foreach (var method in hotspotsProvider.GetMethodTimes().Where(m => m.Duration > threshold))
        {
          var payload = new HotspotsPayload(method.Duration,
            method.CallStacks.ToDictionary(x => x.Key, x => new HotspotCallStack(x.Value, x.Value.TotalMilliseconds * 100 / method.Duration.TotalMilliseconds)),
            new[] { new HotspotRange(method.FirstSample, method.LastSample) });
          lock (myHotspots)
          {
            if (myHotspots.TryGetValue(method.ManagedMethodIndex, out var known))
            {
              myHotspots[method.ManagedMethodIndex] = known with { Payload = payload };
              known.ResolvedPayload?.Issue?.Payload.WithDurationMetric(method.Duration);
              continue;
            }
            myHotspots[method.ManagedMethodIndex] = new Hotspot(method.ManagedMethodIndex, payload, null);
            var dropped = limited?.Add(method.ManagedMethodIndex);
            // When the new method is itself the one dropped, it stays in the map without an issue.
            if (dropped is { HasValue: true } && dropped.Value.Value == method.ManagedMethodIndex) continue;

            var metadataMethod = sessionMetadata.SessionMethods.GetMetadataMethod(method.ManagedMethodIndex);
            var issue = sessionDataContainer.AddIssue(MonitoringDataKind.Hotspot, tickCalculator.ToDateTime(method.FirstSample), tickCalculator.ToDateTime(method.LastSample),
              new IssuePayload(MonitoringDataKind.Hotspot, false, durationMetric: method.Duration, methodDetails: metadataMethod.Method,
                taskForLlm: new HotspotTaskForLLM(method.ManagedMethodIndex, payload, callTree, sessionMetadata)));
            myHotspots[method.ManagedMethodIndex] = new Hotspot(method.ManagedMethodIndex, payload, new HotspotMethodInfo(new HotspotPayload(default, metadataMethod.Method)) { Issue = issue });
            if (dropped is { HasValue: true } && myHotspots[dropped.Value.Value].ResolvedPayload?.Issue is { } droppedIssue)
              sessionDataContainer.RemoveIssue(droppedIssue);
          }
        }
      });
    }
  }
}
