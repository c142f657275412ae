/*
 * Builds one session's allocation inspections and routes each suspicion they raise, together with
 * the session, to the suspicion matcher.
 */
using System.Collections.Generic;
using DPA.Core.Model;
using DPA.Core.Processing.Impl.SuspicionMatcherService;
using DPA.Core.Session.Impl.Stacktrace;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;

namespace DPA.Core.Session.Impl.Inspections
{
  /// <summary>
  /// The inspections of one session, those of the active issue types: what they suspect becomes
  /// issues of the session's processing scope.
  /// </summary>
  public class SessionInspections
  {
    public SessionInspections(Lifetime lifetime, IDataEventsProvider events, CallstackForest callstackForest, SessionInfo session,
      ICollection<IssueType> activeInspections, SuspicionMatcher matcher)
    {
      // One group shared by every inspection of this session.
      var group = new AsyncDataControllerGroup();
      var inspections = new List<IInspection>();
      // Only the three allocation types create an inspection here; other active types, such as the
      // SQL ones, add nothing to this list.
      if (activeInspections.Contains(IssueType.Closure)) inspections.Add(new ClosureInspection(lifetime, events, group, session.Id, callstackForest));
      if (activeInspections.Contains(IssueType.Loh)) inspections.Add(new LohInspection(lifetime, events, group, session.Id, callstackForest));
      if (activeInspections.Contains(IssueType.TopSoh)) inspections.Add(new TopSohInspection(lifetime, events, group, session.Id, callstackForest));
      foreach (var inspection in inspections)
        inspection.OnSuspicion.Advise(lifetime, suspicion => matcher.Match(suspicion, session));
      Inspections = inspections;
    }

    public IReadOnlyList<IInspection> Inspections { get; }

    /// <summary>
    /// Has no members; every inspection of the session receives its one instance.
    /// </summary>
    private sealed class AsyncDataControllerGroup : IAsyncDataControllerGroup
    {
    }
  }
}
