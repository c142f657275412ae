/*
 * Mirrors the issue storage into ActualIssues, keeping only the issues for which Passes is true.
 * Storage add and remove events update the mirror one issue at a time, while a change of filter
 * state, thresholds or inspection switches queues a full Refilter on the scheduler. Both paths
 * take myLock, so a refilter and a storage event never edit the mirror at once.
 */
using System.Collections.Generic;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Presentation;
using IThresholdSettings = DPA.Core.Presentation.IThresholdSettings;
using DPA.Core.SolutionComponents;
using DPA.Core.Storage;
using DPA.Core.Util.Tasks;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace DPA.Core.Processing.Impl
{
  /// <summary>
  /// The issues found that pass the filters, whose inspection is on and whose largest occurrence is
  /// over its type's threshold. A change of the filters, thresholds or switches sorts all issues
  /// again. The filtering runs on the processing scope's scheduler, where the issues are handled.
  /// </summary>
  public class IssuesFilterService : IIssuesFilterService
  {
    private readonly IIssueStorage myIssueStorage;
    private readonly IFilterSettings myFilterSettings;
    private readonly IThresholdSettings myThresholdSettings;
    private readonly IEnableInspectionsSettings myEnableInspectionsSettings;
    private readonly DictionaryEvents<IssueId, Issue> myActualIssues;
    private readonly object myLock = new object();

    private readonly ITaskScheduler myScheduler;

    public IssuesFilterService(Lifetime lifetime, IIssueStorage issueStorage, IFilterSettings filterSettings,
      IThresholdSettings thresholdSettings, IEnableInspectionsSettings enableInspectionsSettings, ITaskScheduler scheduler)
    {
      myScheduler = scheduler;
      myIssueStorage = issueStorage;
      myFilterSettings = filterSettings;
      myThresholdSettings = thresholdSettings;
      myEnableInspectionsSettings = enableInspectionsSettings;
      myActualIssues = new DictionaryEvents<IssueId, Issue>(lifetime, "Actual issues");

      issueStorage.Issues.AddRemove.Advise(lifetime, args =>
      {
        lock (myLock)
        {
          // Removes first in every case. A removal drops the issue, an add for a key already shown
          // replaces the old entry, and an add that fails the filters leaves the issue hidden.
          myActualIssues.Remove(args.Value.Key);
          if (args.IsAdding && Passes(args.Value.Value))
            myActualIssues.Add(args.Value.Key, args.Value.Value);
        }
      });
      // Settings changes only queue work; Refilter runs later on myScheduler, not on the thread
      // that changed the setting.
      filterSettings.FilterState.Change.Advise(lifetime, _ => ScheduleRefilter());
      thresholdSettings.Thresholds.Change.Advise(lifetime, _ => ScheduleRefilter());
      enableInspectionsSettings.EnabledInspections.Change.Advise(lifetime, _ => ScheduleRefilter());
    }

    public IDictionaryEvents<IssueId, Issue> ActualIssues => myActualIssues;

    /// <summary>
    /// Starts at Ready and is not changed anywhere in this class.
    /// </summary>
    public IDataProvider<ProcessingState> State { get; } = DataProviders.Create(ProcessingState.Ready);

    private void ScheduleRefilter() => myScheduler.ScheduleWithGlobalLifetime(_ => Refilter(), "Refilter issues");

    /// <summary>
    /// Applies only the differences: an issue that passes and is already shown, or fails and is
    /// already hidden, raises no event.
    /// </summary>
    private void Refilter()
    {
      lock (myLock)
      {
        foreach (var pair in myIssueStorage.Issues)
        {
          var passes = Passes(pair.Value);
          var shown = myActualIssues.ContainsKey(pair.Key);
          if (passes && !shown) myActualIssues.Add(pair.Key, pair.Value);
          else if (!passes && shown) myActualIssues.Remove(pair.Key);
        }
      }
    }

    /// <summary>
    /// Checks in order: switched off, then at or below threshold, then the user's filter state. A
    /// missing settings map or a missing entry skips that check.
    /// </summary>
    private bool Passes(Issue issue)
    {
      var enabled = myEnableInspectionsSettings.EnabledInspections.Value;
      if (enabled != null && enabled.TryGetValue(issue.Type, out var isEnabled) && !isEnabled)
        return false;
      var thresholds = myThresholdSettings.Thresholds.Value;
      // At or below the threshold hides the issue: with threshold 100, a largest occurrence
      // totalling 100 is hidden and one totalling 101 is shown. No occurrence counts as 0.
      if (thresholds != null && thresholds.TryGetValue(issue.Type, out var threshold)
          && (issue.MaxPayloadOccurrence?.TotalAmount ?? 0) <= threshold)
        return false;
      return IssuesFilterLogic.PassFilter(myFilterSettings.FilterState.Value, issue);
    }
  }
}
