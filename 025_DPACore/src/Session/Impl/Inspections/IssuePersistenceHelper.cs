/*
 * Converts issues, stack traces and occurrences between model objects and their stored forms.
 * Loading resolves stored string ids, stack trace ids and session ids through the string storage
 * and the suspicion cache. Persisting goes the other way and writes the resulting storage ids back
 * into the model objects.
 */
using System;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Model.Session;
using DPA.Core.Processing;
using DPA.Core.Processing.Impl;
using SuspicionMatcherService = DPA.Core.Processing.Impl.SuspicionMatcherService;
using DPA.Core.Session.Metadata;
using DPA.Core.Storage;
using DPA.Core.Storage.CollectorStorage;
using JetBrains.Annotations;

namespace DPA.Core.Session.Impl.Inspections
{
  [UsedImplicitly]
  public class IssuePersistenceHelper
  {
    [NotNull]
    private readonly IIssueStorage myIssueStorage;

    [NotNull]
    private readonly ISuspicionStorage mySuspicionStorage;

    [NotNull]
    private readonly IStringStorage myStringStorage;

    [NotNull]
    private readonly IMetadataCache myMetadataCache;

    [NotNull]
    private readonly ISuspicionCache mySuspicionCache;

    public IssuePersistenceHelper([NotNull] IIssueStorage issueStorage,
                                  [NotNull] IMetadataCache metadataCache,
                                  [NotNull] ISuspicionCache suspicionCache,
                                  [NotNull] ISuspicionStorage suspicionStorage,
                                  [NotNull] IStringStorage stringStorage)
    {
      myIssueStorage = issueStorage ?? throw new ArgumentNullException(nameof(issueStorage));
      mySuspicionStorage = suspicionStorage ?? throw new ArgumentNullException(nameof(suspicionStorage));
      myStringStorage = stringStorage ?? throw new ArgumentNullException(nameof(stringStorage));
      myMetadataCache = metadataCache ?? throw new ArgumentNullException(nameof(metadataCache));
      mySuspicionCache = suspicionCache ?? throw new ArgumentNullException(nameof(suspicionCache));
    }

    /// <summary>
    /// Builds the issue from its stored record. Its type name string, its last and its
    /// maximum-payload occurrence, and its stack trace are each loaded separately.
    /// </summary>
    public Issue LoadIssue(IssueId issueId)
    {
      var dalIssue = myIssueStorage.GetIssue(issueId);
      return new Issue(issueId,
                       dalIssue.Type,
                       myStringStorage.LoadString(dalIssue.TypeName),
                       LoadOccurrence(dalIssue.LastOccurrenceId),
                       LoadOccurrence(dalIssue.MaxPayloadOccurrenceId),
                       mySuspicionCache.GetStackTrace(dalIssue.StacktraceId));
    }

    /// <summary>
    /// Produces the data used for matching a suspicion against an existing stored issue, including
    /// its stored matcher hash.
    /// </summary>
    public SuspicionMatcherService.IssueMatchingData LoadIssueMatchingData(Storage.Dal.Issue issue)
    {
      return new SuspicionMatcherService.IssueMatchingData(issue.Type,
                                                           myStringStorage.LoadString(issue.TypeName),
                                                           mySuspicionCache.GetStackTrace(issue.StacktraceId),
                                                           issue.IssueMatcherHash);
    }

    /// <summary>
    /// Both occurrences must already be persisted, because their Ids are stored. The type name is
    /// persisted here to get its string id.
    /// </summary>
    public Storage.Dal.Issue GetDalIssue(SuspicionMatcherService.IssueMatchingData issueMatchingData, Occurrence lastOccurrence, Occurrence maxPayloadOccurrence, string allocatedTypeName)
    {
      return new Storage.Dal.Issue(issueMatchingData.IssueType,
                                   lastOccurrence.Id,
                                   maxPayloadOccurrence.Id,
                                   issueMatchingData.StackTrace.Id,
                                   issueMatchingData.IssueMatcherHash,
                                   myStringStorage.PersistString(allocatedTypeName).Id);
    }

    /// <summary>
    /// Stores the trace and copies the stored method and module back into the runtime frames,
    /// position by position, so later work sees the persisted identities.
    /// </summary>
    public StackTrace PersistStackTrace(RuntimeStackTrace runtimeStackTrace)
    {
      var stackTrace = mySuspicionCache.PersistStackTrace(runtimeStackTrace.GetStackTrace());
      for (var i = 0; i < stackTrace.StackFrames.Length; i++)
      {
        var dalFrame = stackTrace.StackFrames[i];
        var frame = runtimeStackTrace.StackFrames[i];
        // Frames with no stored counterpart keep their runtime method unchanged.
        if (dalFrame != null)
        {
          frame.Method.Method = dalFrame.Method;
          frame.Method.MetadataModule.Module = dalFrame.Method.Module;
        }
      }

      return stackTrace;
    }

    /// <summary>
    /// The session is persisted first to obtain its id. The same occurrence object is returned,
    /// with its Id assigned.
    /// </summary>
    public Occurrence PersistOccurrence(Occurrence occurrence)
    {
      var dalOccurrence = new Storage.Dal.Occurrence(mySuspicionCache.PersistSession(occurrence.SessionInfo).Id, occurrence.TotalAmount);
      occurrence.Id = mySuspicionStorage.Occurrences.Persist(dalOccurrence);
      return occurrence;
    }

    /// <summary>
    /// The session is read back through the suspicion cache using the stored session id.
    /// </summary>
    public Occurrence LoadOccurrence(OccurrenceId occurrenceId)
    {
      var dalOccurrence = mySuspicionStorage.Occurrences.Load(occurrenceId);
      return new Occurrence(occurrenceId, dalOccurrence.TotalAmount, mySuspicionCache.GetSession(dalOccurrence.SessionId));
    }
  }
}
