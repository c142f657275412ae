/*
 * Persists one processing scope's issues and its exclusion marks in two maps whose names start
 * with the scope's prefix. It also offers an in-memory event dictionary of issues, but nothing in
 * this class raises those events: every write goes to the maps only.
 */
using System.Collections.Generic;
using System.Linq;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Storage.Impl.Util;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util.PersistentMap;

namespace DPA.Core.Storage.Impl
{
  /// <summary>
  /// Keeps a processing scope's issues and exclusions in the storage's maps, named after the
  /// scope's prefix, so that two build configurations keep theirs apart.
  /// </summary>
  public class IssueStorage : IIssueStorage
  {
    private readonly IPersistentSortedMap<IssueId, Dal.Issue> myIssues;
    private readonly IPersistentSortedMap<IssueId, long> myExcluded;

    public IssueStorage(Lifetime lifetime, IStorageScope storageScope, string prefix)
    {
      // With the prefix "Release_", for example, the maps are named "Release_issues" and
      // "Release_excluded_issues", so scopes that share one storage keep their records apart.
      myIssues = storageScope.GetMap(prefix + "issues", IssueId.UnsafeMarshaller, BlittableMarshaller<Dal.Issue>.Instance, true);
      myExcluded = storageScope.GetMap(prefix + "excluded_issues", IssueId.UnsafeMarshaller, UnsafeMarshallers.LongMarshaller, true);
      Issues = new DictionaryEvents<IssueId, Issue>(lifetime, prefix + "issues");
    }

    public IDictionaryEvents<IssueId, Issue> Issues { get; }

    public Dal.Issue GetIssue(IssueId issueId) => myIssues[issueId];

    public void PersistIssue(IssueId issueId, Dal.Issue issue) => myIssues[issueId] = issue;

    /// <summary>
    /// ToList copies the entries, so callers iterate a snapshot that later writes do not change.
    /// </summary>
    public IEnumerable<KeyValuePair<IssueId, Dal.Issue>> GetIssues() => myIssues.ToList();

    public IEnumerable<IssueId> GetExcludedIssues() => myExcluded.Keys.ToList();

    /// <summary>
    /// Only the key matters: the stored value is the id's own value, and nothing here reads it.
    /// </summary>
    public void ExcludeIssue(IssueId issueId) => myExcluded[issueId] = issueId.Value;

    public void UnexcludeIssue(IssueId issueId) => myExcluded.Remove(issueId);
  }
}
