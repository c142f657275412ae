using System.Collections.Generic;
using DPA.Core.Model;
using DPA.Core.Model.Issues;
using DPA.Core.Model.Id;
using DPA.Core.Session;
using DPA.Core.Session.Impl.Inspections;
using DPA.Core.Storage;

namespace DPA.Core.Processing.Impl.SuspicionMatcherService
{
  /// <summary>
  /// Turns the suspicions of the sessions into issues: a suspicion of the same type, allocated type
  /// and stack trace as a known issue is another occurrence of it, any other one a new issue. Each
  /// occurrence is stored; an issue keeps its last occurrence and the one with the largest amount.
  /// The issues stored in an earlier run are known from the start.
  /// </summary>
  public class SuspicionMatcher
  {
    private readonly IIssueStorage myIssueStorage;
    private readonly IssuePersistenceHelper myPersistence;
    private readonly IIdGenerator myIds;
    private readonly Dictionary<IssueMatchingData, Issue> myKnown = new Dictionary<IssueMatchingData, Issue>(new IssueMatchingDataComparer());

    public SuspicionMatcher(IIssueStorage issueStorage, IssuePersistenceHelper persistence, IIdGenerator ids)
    {
      myIssueStorage = issueStorage;
      myPersistence = persistence;
      myIds = ids;
      foreach (var pair in issueStorage.GetIssues())
      {
        var data = persistence.LoadIssueMatchingData(pair.Value);
        data.IssueId = pair.Key;
        var issue = Typed(persistence.LoadIssue(pair.Key));
        myKnown[data] = issue;
        issueStorage.Issues[pair.Key] = issue;
      }
    }

    public Issue Match(Suspicion suspicion, SessionInfo session)
    {
      lock (myKnown)
      {
        var stackTrace = myPersistence.PersistStackTrace(suspicion.RuntimeStackTrace);
        var data = new IssueMatchingData(suspicion.Type, suspicion.AllocatedTypeName, stackTrace);
        var occurrence = myPersistence.PersistOccurrence(new Occurrence(OccurrenceId.Empty, suspicion.TotalAmount, session));
        var maxOccurrence = occurrence;
        if (myKnown.TryGetValue(data, out var known))
        {
          data.IssueId = known.IssueId;
          if (known.MaxPayloadOccurrence != null && known.MaxPayloadOccurrence.TotalAmount >= occurrence.TotalAmount)
            maxOccurrence = known.MaxPayloadOccurrence;
          myKnown.Remove(data);
        }
        else
        {
          data.IssueId = myIds.NextIssueId();
        }
        myIssueStorage.PersistIssue(data.IssueId, myPersistence.GetDalIssue(data, occurrence, maxOccurrence, suspicion.AllocatedTypeName));
        var issue = Typed(new Issue(data.IssueId, suspicion.Type, suspicion.AllocatedTypeName, occurrence, maxOccurrence, stackTrace));
        myKnown[data] = issue;
        myIssueStorage.Issues[data.IssueId] = issue;
        return issue;
      }
    }

    /// <summary>An allocation issue with its payloads: the allocated type, and the bytes of each occurrence.</summary>
    private static Issue Typed(Issue issue)
    {
      if (issue.Type is not (IssueType.Closure or IssueType.Loh or IssueType.TopSoh)) return issue;
      return new Issue<AllocationIssuePayload, AllocationOccurrencePayload>(issue.IssueId, issue.Type,
        new AllocationIssuePayload(issue.AllocatedTypeName), Typed(issue.LastOccurrence), Typed(issue.MaxPayloadOccurrence), issue.StackTrace);
    }

    private static Occurrence<AllocationOccurrencePayload> Typed(Occurrence occurrence) =>
      occurrence == null ? null : occurrence as Occurrence<AllocationOccurrencePayload>
        ?? new Occurrence<AllocationOccurrencePayload>(occurrence.Id, occurrence.TotalAmount, occurrence.SessionInfo, new AllocationOccurrencePayload(occurrence.TotalAmount));
  }
}
