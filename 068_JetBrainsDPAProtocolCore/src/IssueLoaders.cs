/*
 * Copies issues of one kind from a protocol map into the IDE's issue dictionary and keeps the two
 * in step. An added or changed entry is converted and stored under the same id, and a removed
 * entry is removed. Conversion turns string ids into texts through the solution's strings, and
 * session ids into session details through the scope's session infos, leaving null where either is
 * unknown. Each subclass only picks the scope's map and the issue type.
 */
using System.Collections.Generic;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Storage.Dal.Issues;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rd.Impl;

namespace JetBrains.DPA.Protocol.Core
{
  /// <summary>
  /// Takes a kind of issue from the processing scope's map, where the backend puts it, into the
  /// IDE's issues, and out again: the IDE's side of IIssueProtocolPersistence.
  /// </summary>
  public interface IIssueLoader
  {
    /// <summary>
    /// Keeps the given issues in step with the loader's source while lifetime lasts.
    /// </summary>
    void Load(Lifetime lifetime, IDictionaryEvents<IssueId, Issue> issues);
  }

  /// <summary>
  /// An issue of the map as the IDE shows it: its type, what it allocates (the string it refers to),
  /// and its last and largest occurrences with the amount and the session of each.
  /// </summary>
  public abstract class IssueLoader<TDalIssuePayload, TDalOccurrencePayload> : IIssueLoader
  {
    private readonly DpaProtocolSolution mySolution;
    private readonly DpaProtocolProcessingScope myScope;
    /// <summary>
    /// The map this loader reads; nothing here writes to it.
    /// </summary>
    private readonly RdMap<IssueId, IssueInfo<TDalIssuePayload, TDalOccurrencePayload>> myProtocolIssues;
    private readonly IssueType myType;

    protected IssueLoader(DpaProtocolSolution solution, DpaProtocolProcessingScope scope,
      RdMap<IssueId, IssueInfo<TDalIssuePayload, TDalOccurrencePayload>> protocolIssues, IssueType type)
    {
      mySolution = solution;
      myScope = scope;
      myProtocolIssues = protocolIssues;
      myType = type;
    }

    /// <summary>
    /// Every add, update and remove event of the map is mirrored; an update overwrites the stored
    /// issue.
    /// </summary>
    public void Load(Lifetime lifetime, IDictionaryEvents<IssueId, Issue> issues) =>
      myProtocolIssues.Advise(lifetime, e =>
      {
        if (e.IsRemove) issues.Remove(e.Key);
        else issues[e.Key] = ToIssue(e.Key, e.NewValue);
      });

    private Issue ToIssue(IssueId id, IssueInfo<TDalIssuePayload, TDalOccurrencePayload> info)
    {
      // Only allocation payloads carry a type name. It stays null for other payload types and when
      // its string id is not in the solution's strings.
      var allocatedTypeName = info.Payload is AllocationDalIssuePayload allocation && mySolution.Strings.TryGetValue(allocation.AllocatedTypeName, out var name) ? name : null;
      // The last and the largest occurrence are converted independently, and either may be null.
      return new Issue(id, myType, allocatedTypeName, ToOccurrence(info.LastOccurrence), ToOccurrence(info.MaxOccurrence), null);
    }

    private Occurrence ToOccurrence(OccurrenceInfo<TDalOccurrencePayload> occurrence)
    {
      // An issue with no such occurrence keeps null here.
      if (occurrence == null) return null;
      SessionInfo session = null;
      // Without session info, the occurrence keeps its amount but has no session; the process name
      // and path may each be null on their own.
      if (myScope.SessionInfos.TryGetValue(occurrence.SessionId, out var dal))
        session = new SessionInfo(occurrence.SessionId, String(dal.ProcessName), String(dal.ProcessPath), dal.StartTimestamp);
      // The occurrence's own id is not carried over; every occurrence gets OccurrenceId.Empty.
      return new Occurrence(OccurrenceId.Empty, occurrence.TotalAmount, session);
    }

    /// <summary>
    /// Returns null for ids that the solution's strings do not hold.
    /// </summary>
    private string String(StringId id) => mySolution.Strings.TryGetValue(id, out var value) ? value : null;
  }

  /// <summary>
  /// Each subclass binds one of the scope's maps to its issue type; the payload types only fix the
  /// generic arguments.
  /// </summary>
  public class ClosureAllocationIssueLoader : IssueLoader<AllocationDalIssuePayload, AllocationDalOccurrencePayload>
  {
    public ClosureAllocationIssueLoader(DpaProtocolSolution solution, DpaProtocolProcessingScope scope)
      : base(solution, scope, scope.ActualClosureAllocationIssues, IssueType.Closure) { }
  }

  public class LohAllocationIssueLoader : IssueLoader<AllocationDalIssuePayload, AllocationDalOccurrencePayload>
  {
    public LohAllocationIssueLoader(DpaProtocolSolution solution, DpaProtocolProcessingScope scope)
      : base(solution, scope, scope.ActualLohAllocationIssues, IssueType.Loh) { }
  }

  public class TopSohAllocationIssueLoader : IssueLoader<AllocationDalIssuePayload, AllocationDalOccurrencePayload>
  {
    public TopSohAllocationIssueLoader(DpaProtocolSolution solution, DpaProtocolProcessingScope scope)
      : base(solution, scope, scope.ActualTopSohAllocationIssues, IssueType.TopSoh) { }
  }

  /// <summary>
  /// The SQL loaders differ in their occurrence payload: counts, record counts or durations.
  /// </summary>
  public class SqlCommandCountIssueLoader : IssueLoader<SqlCommandTextDalIssuePayload, TotalCountDalOccurrencePayload>
  {
    public SqlCommandCountIssueLoader(DpaProtocolSolution solution, DpaProtocolProcessingScope scope)
      : base(solution, scope, scope.ActualSqlCommandCountIssues, IssueType.SqlCommandCount) { }
  }

  public class SqlRecordCountIssueLoader : IssueLoader<SqlCommandTextDalIssuePayload, SqlRecordCountDalOccurrencePayload>
  {
    public SqlRecordCountIssueLoader(DpaProtocolSolution solution, DpaProtocolProcessingScope scope)
      : base(solution, scope, scope.ActualSqlRecordCountIssues, IssueType.SqlRecordCount) { }
  }

  public class SqlConnectionCountIssueLoader : IssueLoader<SqlConnectionStringDalIssuePayload, TotalCountDalOccurrencePayload>
  {
    public SqlConnectionCountIssueLoader(DpaProtocolSolution solution, DpaProtocolProcessingScope scope)
      : base(solution, scope, scope.ActualSqlConnectionCountIssues, IssueType.SqlConnectionCount) { }
  }

  public class SqlCommandDurationIssueLoader : IssueLoader<SqlCommandTextDalIssuePayload, DurationDalOccurrencePayload>
  {
    public SqlCommandDurationIssueLoader(DpaProtocolSolution solution, DpaProtocolProcessingScope scope)
      : base(solution, scope, scope.ActualSqlCommandDurationIssues, IssueType.SqlCommandDuration) { }
  }

  /// <summary>
  /// The three ASP loaders share AspDalIssuePayload and DurationDalOccurrencePayload, so only the
  /// map and the type tell them apart.
  /// </summary>
  public class AspControllerActionDurationIssueLoader : IssueLoader<AspDalIssuePayload, DurationDalOccurrencePayload>
  {
    public AspControllerActionDurationIssueLoader(DpaProtocolSolution solution, DpaProtocolProcessingScope scope)
      : base(solution, scope, scope.ActualAspControllerActionDurationIssues, IssueType.AspControllerActionDuration) { }
  }

  public class AspHandlerDurationIssueLoader : IssueLoader<AspDalIssuePayload, DurationDalOccurrencePayload>
  {
    public AspHandlerDurationIssueLoader(DpaProtocolSolution solution, DpaProtocolProcessingScope scope)
      : base(solution, scope, scope.ActualAspHandlerDurationIssues, IssueType.AspHandlerDuration) { }
  }

  public class AspViewComponentDurationIssueLoader : IssueLoader<AspDalIssuePayload, DurationDalOccurrencePayload>
  {
    public AspViewComponentDurationIssueLoader(DpaProtocolSolution solution, DpaProtocolProcessingScope scope)
      : base(solution, scope, scope.ActualAspViewComponentDurationIssues, IssueType.AspViewComponentDuration) { }
  }
}
