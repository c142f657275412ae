/*
 * Describes a candidate issue by its type, allocated type name and stack trace, plus a precomputed
 * matcher hash used for matching equal issues. The comparer treats two entries as equal when they
 * share a non-empty IssueId. Otherwise they must have the same type, the same type name and equal
 * stack traces. Hashing reuses the stored matcher hash, which is built from those same three
 * parts.
 */
using System.Collections.Generic;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Storage.Dal;
using DPA.Core.Util;
using StackTrace = DPA.Core.Model.StackTrace;

namespace DPA.Core.Processing.Impl.SuspicionMatcherService
{
  public class IssueMatchingData
  {
    /// <summary>
    /// Computes the matcher hash from the three matching components. The other constructor accepts
    /// a hash that was already computed.
    /// </summary>
    public IssueMatchingData(IssueType issueType, string allocatedTypeName, StackTrace stackTrace)
      : this(issueType, allocatedTypeName, stackTrace, IssueMatchingDataComparer.GetMatcherHash(issueType, allocatedTypeName, stackTrace))
    {
    }

    public IssueMatchingData(IssueType issueType, string allocatedTypeName, StackTrace stackTrace, IssueMatcherHash issueMatcherHash)
    {
      IssueType = issueType;
      AllocatedTypeName = allocatedTypeName;
      StackTrace = stackTrace;
      IssueMatcherHash = issueMatcherHash;
    }

    /// <summary>
    /// The only mutable member. It is set after construction, and the comparer uses it as an
    /// identity shortcut once it is non-empty.
    /// </summary>
    public IssueId IssueId { get; set; }

    public IssueType IssueType { get; }

    public string AllocatedTypeName { get; }

    public StackTrace StackTrace { get; }

    public IssueMatcherHash IssueMatcherHash { get; }
  }

  internal struct IssueMatchingDataComparer : IEqualityComparer<IssueMatchingData>
  {
    private static readonly StackTraceComparer ourStackTraceComparer = new StackTraceComparer();

    public bool Equals(IssueMatchingData l, IssueMatchingData r)
    {
      // A matching non-empty id decides equality on its own, and the remaining fields are only
      // compared when this check does not apply.
      if (!l.IssueId.IsEmpty && l.IssueId == r.IssueId)
        return true;

      if (l.IssueType != r.IssueType)
        return false;

      if (l.AllocatedTypeName != r.AllocatedTypeName)
        return false;

      return ourStackTraceComparer.Equals(l.StackTrace, r.StackTrace);
    }

    public static IssueMatcherHash GetMatcherHash(IssueType issueType, string allocatedTypeName, StackTrace stackTrace)
      => new IssueMatcherHash(HashEx.AddHash(HashEx.AddHash((int) issueType, HashEx.ComputeStringHash(allocatedTypeName)), StackTraceComparer.GetMatcherHash(stackTrace)));

    /// <summary>
    /// Uses the stored hash, so the hash is not recomputed from the stack trace on each lookup.
    /// </summary>
    public int GetHashCode(IssueMatchingData issueMatchingData) => issueMatchingData.IssueMatcherHash.GetHashCode();
  }
}
