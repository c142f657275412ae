/*
 * Declares a service that loads muted issues and excludes or includes issues by IssueId. It
 * exposes the actual and excluded issues as event dictionaries, along with a processing state.
 */
using System;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using DPA.Core.Model;
using DPA.Core.Model.Id;

namespace DPA.Core.Processing
{
  [Obsolete]
  public interface IIssuesExcludeService
  {
    void LoadMutedIssues(CancellationToken cancellationToken);
    void Exclude(IssueId issue);
    void Include(IssueId issue);

    [NotNull]
    IDictionaryEvents<IssueId, Issue> ActualIssues { get; }

    [NotNull]
    IDictionaryEvents<IssueId, Issue> ExcludedIssues { get; }

    JetBrains.Common.Util.DataPipes.IDataProvider<ProcessingState> State { get; }
  }
}
