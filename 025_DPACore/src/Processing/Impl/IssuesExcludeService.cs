/*
 * Splits the issues from the filter service into two observable dictionaries, actual and excluded,
 * and persists exclusions through issue storage. LoadMutedIssues has to run first. It reads the
 * persisted excluded ids, records the highest one, and only then subscribes to add and remove
 * events. Incoming issues are routed by their IsExcluded flag. When the flag is unset, it is
 * derived from the persisted id set. Exclude and Include move issues between the two dictionaries
 * and keep storage, the persisted id set and the max id in step.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Storage;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.Processing.Impl
{
  /// <summary>
  /// Provides API to excude issues from view and move them back.
  /// </summary>
  [Obsolete()]
  public class IssuesExcludeService : IIssuesExcludeService
  {
    private readonly Lifetime myLifetime;
    [NotNull] private readonly IIssuesFilterService myActualIssuesService;
    [NotNull] private readonly IIssueStorage myIssueStorage;

    private readonly DictionaryEvents<IssueId, Issue> myActualIssues;
    private readonly DictionaryEvents<IssueId, Issue> myExcludedIssues;
    private readonly HashSet<IssueId> myPersistedExcludedIssueIds = new HashSet<IssueId>();

    /// <summary>
    /// Highest persisted excluded id, used to skip the set lookup for issues that are newer than
    /// any exclusion.
    /// </summary>
    private IssueId myMaxIssueId;

    public IssuesExcludeService(
      Lifetime lifetime, [NotNull] IIssuesFilterService issuesFilterService, [NotNull] IIssueStorage issueStorage)
    {
      myLifetime = lifetime;
      myActualIssuesService = issuesFilterService ?? throw new ArgumentNullException(nameof(issuesFilterService));
      myIssueStorage = issueStorage ?? throw new ArgumentNullException(nameof(issueStorage));
      State = issuesFilterService.State;
      myActualIssues = new DictionaryEvents<IssueId, Issue>(lifetime, "Not excluded issues");
      myExcludedIssues = new DictionaryEvents<IssueId, Issue>(lifetime, "Excluded issues");
    }

    private static readonly ILogger ourLog = Logger.GetLogger<IssuesExcludeService>();

    private void StartHandleIssues()
    {
      myActualIssuesService.ActualIssues.AddRemove.Advise(
          myLifetime,
          args =>
          {
            ourLog.Trace("Advise {0}, Ack: {1}, IssueId: {2}", args.Action, args.IsAcknowledging, args.Value.Key);
            switch (args.Action)
            {
              case AddRemove.Add:
                OnIssueAdded(args.Value.Value);
                break;
              case AddRemove.Remove:
                OnIssueRemoved(args.Value.Value);
                break;
              default: throw new ArgumentOutOfRangeException();
            }
          });
    }

    /// <summary>
    /// If cancellation is requested, the method returns before subscribing, so no issues are routed
    /// until it is called again and completes.
    /// </summary>
    public void LoadMutedIssues(CancellationToken cancellationToken)
    {
      var maxIssueId = new IssueId(0L);
      foreach (var issueId in myIssueStorage.GetExcludedIssues())
      {
        if (cancellationToken.IsCancellationRequested)
          return;

        if (maxIssueId < issueId)
          maxIssueId = issueId;
        myPersistedExcludedIssueIds.Add(issueId);
      }

      myMaxIssueId = maxIssueId;

      StartHandleIssues();
    }

    /// <summary>
    /// Does nothing unless the id is currently in the actual dictionary.
    /// </summary>
    public void Exclude(IssueId issueId)
    {
      var issueDto = myActualIssues.GetValueSafe(issueId);
      if (issueDto == null)
        return;

      issueDto.IsExcluded = true;
      myIssueStorage.ExcludeIssue(issueDto.IssueId);
      myPersistedExcludedIssueIds.Add(issueDto.IssueId);

      myActualIssues.Remove(issueDto.IssueId);
      myExcludedIssues.Add(issueDto.IssueId, issueDto);

      // Raising the max id keeps an id excluded here from being treated as "newer than any
      // exclusion" when its issue is re-added.
      if (myMaxIssueId < issueDto.IssueId)
        myMaxIssueId = issueDto.IssueId;
    }

    public void Include(IssueId issueId)
    {
      // The persisted exclusion is removed even when the issue is not in the excluded dictionary,
      // so storage is updated either way.
      if (myPersistedExcludedIssueIds.Remove(issueId))
        myIssueStorage.UnexcludeIssue(issueId);

      var issueDto = myExcludedIssues.GetValueSafe(issueId);
      if (issueDto == null)
        return;

      issueDto.IsExcluded = false;
      myExcludedIssues.Remove(issueDto.IssueId);
      myActualIssues.Add(issueDto.IssueId, issueDto);
    }

    private void OnIssueRemoved([NotNull] Issue issue)
    {
      // Every issue routed through OnIssueAdded has its flag set, so removal relies on the flag
      // that was fixed when the issue was added.
      if (!issue.IsExcluded.HasValue)
        throw new InvalidOperationException();

      if (issue.IsExcluded.Value)
        myExcludedIssues.Remove(issue.IssueId);
      else
        myActualIssues.Remove(issue.IssueId);
    }

    private void OnIssueAdded([NotNull] Issue issue)
    {
      if (issue.IsExcluded.HasValue && !issue.IsExcluded.Value)
        myActualIssues.Add(issue.IssueId, issue);
      else if (issue.IsExcluded.HasValue && issue.IsExcluded.Value)
        myExcludedIssues.Add(issue.IssueId, issue);
      else
      {
        // Example: with persisted ids {3, 7} and max 7, issue 9 goes to actual without a lookup,
        // issue 7 goes to excluded, and issue 5 goes to actual.
        if (issue.IssueId > myMaxIssueId)
        {
          issue.IsExcluded = false;
          myActualIssues.Add(issue.IssueId, issue);
        }
        else if (myPersistedExcludedIssueIds.Contains(issue.IssueId))
        {
          issue.IsExcluded = true;
          myExcludedIssues.Add(issue.IssueId, issue);
        }
        else
        {
          issue.IsExcluded = false;
          myActualIssues.Add(issue.IssueId, issue);
        }
      }
    }

    public IDictionaryEvents<IssueId, Issue> ActualIssues => myActualIssues;
    public IDictionaryEvents<IssueId, Issue> ExcludedIssues => myExcludedIssues;

    public IDataProvider<ProcessingState> State { get; }
  }
}
