using System.Collections.Generic;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using JetBrains.DataFlow;

namespace DPA.Core.Storage
{
  /// <summary>
  /// The issues of a processing scope: as stored, the ones the user excluded (kept across
  /// restarts), and the issues found so far, as the analysis publishes them.
  /// </summary>
  public interface IIssueStorage
  {
    Dal.Issue GetIssue(IssueId issueId);
    void PersistIssue(IssueId issueId, Dal.Issue issue);
    IEnumerable<KeyValuePair<IssueId, Dal.Issue>> GetIssues();

    IEnumerable<IssueId> GetExcludedIssues();
    void ExcludeIssue(IssueId issueId);
    void UnexcludeIssue(IssueId issueId);

    /// <summary>The issues found, by id; an issue found again replaces the one stored under its id.</summary>
    IDictionaryEvents<IssueId, Issue> Issues { get; }
  }
}
