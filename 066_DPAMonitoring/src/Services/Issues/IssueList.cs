/*
 * Keeps every inserted issue plus a filtered copy holding only the issues currently visible,
 * deciding visibility from per-kind hidden settings and persisted mute filters. Any change that
 * can alter visibility, such as a setting, the show-muted switch, a mute toggle or a payload
 * becoming ready, recomputes the filtered copy from the full list and then calls the update
 * callback. It also finds earlier issues with an equal semantic descriptor so that aggregatable
 * payloads can be merged, and counts those hits as duplicates.
 */
using JetBrains.Lifetimes;
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util.DataPipes;

namespace DPA.Monitoring.Services.Issues {
  public interface IIssueFilterStorage {
    void Add(IssueSemanticDescriptor descriptor, DateTime now);
    void Remove(IssueSemanticDescriptor descriptor);
    bool Match(IssueSemanticDescriptor descriptor, DateTime now);
  }

  public class IssueList {
    private readonly IssueListContainer myIssues = new();
    private readonly IssueListContainer myFilteredIssues = new();

    private bool myShowMuted;
    /// <summary>
    /// Maps each kind to its hidden setting, where true hides the kind; subkinds share the property
    /// object of their group.
    /// </summary>
    private readonly Dictionary<MonitoringDataKind, IViewableProperty<bool>> myVisibleIssueKinds;

    public bool MutedIssueVisibility {
      get => myShowMuted;
      set {
        myShowMuted = value;
        RebuildFilteredIssues();
      }
    }

    /// <summary>
    /// Kinds whose hidden setting is unset or false.
    /// </summary>
    public IEnumerable<MonitoringDataKind> VisibleIssueKinds => myVisibleIssueKinds.Where(x => !x.Value.Maybe.HasValue || !x.Value.Value).Select(x => x.Key);

    private int myMutedIssueCount;

    private Lifetime myLifetime;
    private IIssueFilterStorage myFilterStorage;
    private Action myOnUpdated;
    private IMonitoringSessionDataContainer mySessionDataContainer;

    /// <summary>
    /// Upper bound on how many same-kind aggregatable issues TryFindIssue compares before giving
    /// up.
    /// </summary>
    private const int ReasonableIssueCount = 128;
    private int myDuplicateCounter;

    public IssueList(Lifetime lifetime, IIssueFilterStorage filterStorage, Action onUpdated, IMonitoringSessionDataContainer sessionDataContainer) {
      myLifetime = lifetime;
      myFilterStorage = filterStorage;
      myOnUpdated = onUpdated;
      mySessionDataContainer = sessionDataContainer;

      myVisibleIssueKinds = new Dictionary<MonitoringDataKind, IViewableProperty<bool>> {
        { MonitoringDataKind.Hotspot, sessionDataContainer.Settings.PerformanceHotspotsHidden },
        { MonitoringDataKind.UiFreeze, sessionDataContainer.Settings.UiFreezeInspectionsHidden },
        { MonitoringDataKind.GcIssueGroup, sessionDataContainer.Settings.GcPressureHidden },
        { MonitoringDataKind.SqlIssueGroup, sessionDataContainer.Settings.SqlInspectionsHidden },
        { MonitoringDataKind.AspIssueGroup, sessionDataContainer.Settings.AspInspectionsHidden }
      };

      // Configured kinds get a rebuild subscription. Other kinds reuse the property of the single
      // configured kind whose flags include them, so one setting hides a whole group; kinds for
      // which that lookup gives None get no entry.
      foreach (MonitoringDataKind kind in Enum.GetValues(typeof(MonitoringDataKind)).Cast<MonitoringDataKind>().Where(x => x != MonitoringDataKind.None)) {
        if (myVisibleIssueKinds.TryGetValue(kind, out var property)) { // Handle incoming changes in the setting
          property.Advise(lifetime, _ => RebuildFilteredIssues());
        } else { // If we don`t have setting, then it`s a just a subcategory, so link it to other setting in its category
          var key = myVisibleIssueKinds.Keys.SingleOrDefault(x => x.HasFlag(kind));
          if (key != MonitoringDataKind.None) {
            myVisibleIssueKinds.Add(kind, myVisibleIssueKinds[key]);
          }
        }
      }
    }

    /// <summary>
    /// Returns total issues, visible issues, muted issues counted at the last rebuild, and
    /// duplicates found by TryFindIssue.
    /// </summary>
    public (int, int, int, int) GetIssueCount() {
      return (myIssues.GetIssueCount(), myFilteredIssues.GetIssueCount(), myMutedIssueCount, myDuplicateCounter);
    }

    public IIssue GetIssue(int index, bool includeFiltered) {
      return (includeFiltered ? myIssues : myFilteredIssues).GetIssue(index);
    }

    public void RemoveIssue(IIssue issue) {
      myIssues.RemoveIssue(issue);
      myFilteredIssues.RemoveIssue(issue);
    }

    public int GetIssueIndex(IIssue issue) {
      return myFilteredIssues.GetIssueIndex(issue);
    }

    public int GetNearestIssueIndex(DateTime time) {
      return myFilteredIssues.GetNearestIssueIndex(time);
    }

    public IIssue TryFindIssue(IssuePayload payload) {
      if (payload?.CanBeAggregated != true) {
        return null;
      }

      int count = 0;
      int index = 0;
      while (count < ReasonableIssueCount) {
        // Scans all issues from the earliest start. GetIssue returns null past the end, which ends
        // the loop, as does an issue without a payload.
        var issue = myIssues.GetIssue(index++);
        if (issue?.Payload == null) {
          break;
        }

        if (issue.Payload.CanBeAggregated && issue.Kind == payload.Kind) {
          count++;
          if (issue.Payload.SemanticDescriptor.Equals(payload.SemanticDescriptor)) {
            myDuplicateCounter++;
            return issue;
          }
        }
      }

      return null;
    }

    public void InsertIssue(IIssue issue) {
      // Non-aggregatable payloads may become ready for matching later and count as visible until
      // then, so readiness triggers a rebuild if a mute filter now hides the issue.
      if (issue.Payload?.CanBeAggregated == false) { // Performance bottleneck actually is on detail panel update, so it does matter, but it's not expensive at all 
        issue.Payload?.IsReady.SubscribeFirstTrue(myLifetime, () => {
          if (!GetIssueVisibility(issue)) {
            RebuildFilteredIssues();
          }
        });
      }

      myIssues.InsertIssue(issue);

      if (GetIssueVisibility(issue)) {
        myFilteredIssues.InsertIssue(issue);
      }

      myOnUpdated();
    }

    public void SetIssueKindVisibility(MonitoringDataKind kind, bool hidden) {
      // Setting the shared property fires its subscription, which rebuilds the filtered list.
      myVisibleIssueKinds[kind].Value = hidden;
    }

    public void SetIssueMuted(IIssue issue, bool muted) {
      // The descriptor cannot be matched until the payload is ready, so the filter change waits
      // for the first ready signal.
      if (!issue.Payload.ReadyForMatching) {
        issue.Payload?.IsReady.SubscribeFirstTrue(myLifetime, () => SetFilter(issue.Payload.SemanticDescriptor, muted));
        return;
      }
      SetFilter(issue.Payload.SemanticDescriptor, muted);
    }

    private bool GetIssueVisibility(IIssue issue) {
      // The order matters: a hidden kind wins, an unready payload stays visible, and only then is
      // the mute filter consulted. That check also refreshes the issue's IsMuted flag and its
      // stored last-usage time, and the cast requires each checked issue to be an Issue.
      if ((myVisibleIssueKinds[issue.Kind].Maybe.HasValue && myVisibleIssueKinds[issue.Kind].Value)) {
        return false;
      }

      if (issue.Payload?.ReadyForMatching != true) {
        return true;
      }

      bool itIsMuted = myFilterStorage.Match(issue.Payload.SemanticDescriptor, mySessionDataContainer.Now);
      ((Issue)issue).IsMuted = itIsMuted;

      return myShowMuted || !itIsMuted;
    }

    private void SetFilter(IssueSemanticDescriptor descriptor, bool muted) {
      if (muted) {
        mySessionDataContainer.SessionStatistics.OnMuteIssue(descriptor.Kind.ToStatisticsKind());
      }
      else {
        mySessionDataContainer.SessionStatistics.OnUnmuteIssue(descriptor.Kind.ToStatisticsKind());
      }

      if (muted) {
        myFilterStorage.Add(descriptor, mySessionDataContainer.Now);
      }

      if (!muted) {
        myFilterStorage.Remove(descriptor);
      }

      RebuildFilteredIssues();
    }

    private void RebuildFilteredIssues() {
      myMutedIssueCount = 0;
      // The count includes every issue whose IsMuted flag is set after the visibility check,
      // whether it is shown or not.
      myFilteredIssues.CopyFrom(myIssues, x => {
        var visible = GetIssueVisibility(x);
        if (x.IsMuted) {
          myMutedIssueCount++;
        }
        return visible;
      });
      myOnUpdated();
    }
  }
}
