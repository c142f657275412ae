/*
 * Follows the exclude service's issues into its own ActualIssues. It drops removed issues, those
 * the IDE marked outdated, and ASP.NET ones too old by the timeout. myOutdated remembers each
 * outdated issue's last occurrence, and an add for that issue stays hidden until its last
 * occurrence differs. All edits happen under myLock.
 */
using System;
using System.Collections.Generic;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Presentation;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace DPA.Core.Processing.Impl
{
  /// <summary>
  /// The issues that are not excluded and not outdated: one the IDE outdated, or an ASP.NET issue
  /// last seen longer ago than the outdate timeout, is hidden until it occurs again.
  /// </summary>
  public class ReadyIssuesProvider : IReadyIssuesProvider
  {
    private static readonly HashSet<IssueType> ourAspIssueTypes = new HashSet<IssueType>
    {
      IssueType.AspControllerActionDuration, IssueType.AspHandlerDuration, IssueType.AspViewComponentDuration
    };

    private readonly IIssuesExcludeService myExcludeService;
    private readonly IOutdateSettings myOutdateSettings;
    private readonly DictionaryEvents<IssueId, Issue> myActualIssues;
    /// <summary>
    /// Maps an outdated issue to the LastOccurrence it had when outdated, which may be null. An
    /// entry leaves only when a different occurrence arrives.
    /// </summary>
    private readonly Dictionary<IssueId, Occurrence> myOutdated = new Dictionary<IssueId, Occurrence>();
    private readonly object myLock = new object();

    public ReadyIssuesProvider(Lifetime lifetime, IIssuesExcludeService excludeService, IOutdateSettings outdateSettings)
    {
      myExcludeService = excludeService;
      myOutdateSettings = outdateSettings;
      myActualIssues = new DictionaryEvents<IssueId, Issue>(lifetime, "Ready issues");
      State = excludeService.State;
      excludeService.ActualIssues.AddRemove.Advise(lifetime, args =>
      {
        lock (myLock)
        {
          var issue = args.Value.Value;
          // A removal leaves any myOutdated entry in place, so a later re-add with the same
          // occurrence stays hidden.
          if (args.IsRemoving)
          {
            myActualIssues.Remove(issue.IssueId);
            return;
          }
          // An outdated issue comes back when it has a newer occurrence than when it was outdated.
          if (myOutdated.TryGetValue(issue.IssueId, out var outdatedAt))
          {
            // The same object or the same occurrence Id means nothing new has happened; two null
            // occurrences also match, through ReferenceEquals.
            if (ReferenceEquals(outdatedAt, issue.LastOccurrence) || outdatedAt?.Id == issue.LastOccurrence?.Id) return;
            myOutdated.Remove(issue.IssueId);
          }
          // Checked only when an issue arrives; an issue already shown is not hidden later just
          // because time passes.
          if (!IsOutdatedByTimeout(issue))
            myActualIssues[issue.IssueId] = issue;
        }
      });
    }

    public IDictionaryEvents<IssueId, Issue> ActualIssues => myActualIssues;

    public IDataProvider<ProcessingState> State { get; }

    public void OutdateIssue(IssueId issueId)
    {
      lock (myLock)
      {
        // Does nothing for an issue that is not currently ready.
        if (!myActualIssues.TryGetValue(issueId, out var issue)) return;
        myOutdated[issueId] = issue.LastOccurrence;
        myActualIssues.Remove(issueId);
      }
    }

    private bool IsOutdatedByTimeout(Issue issue)
    {
      if (!ourAspIssueTypes.Contains(issue.Type)) return false;
      var timeout = myOutdateSettings.AspIssuesOutdateTimeout.Value;
      var seen = issue.LastOccurrence?.SessionInfo?.StartTimestamp;
      // Measures from the session's start, not from the occurrence: with a 10-minute timeout, an
      // issue from a session started 15 minutes ago is hidden. If no timeout is set or there is no
      // start time, the issue is never outdated this way.
      return timeout.HasValue && seen.HasValue && DateTime.UtcNow - seen.Value > timeout.Value;
    }
  }
}
