/*
 * Reads debugger session state from the solution's protocol model: the active session id, the map
 * of sessions by id, and the paused context of the active session.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.Rd.Util;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Debugger;

[SolutionComponent]
public class RiderDebuggerSessionsHost
{
  private readonly DebuggerSessionsModel myModel;

  public RiderDebuggerSessionsHost(ISolution solution)
  {
    myModel = solution.GetProtocolSolution().GetDebuggerSessionsModel();
  }

  public IReadonlyProperty<long?> ActiveSessionId => myModel.ActiveSessionId;

  public IViewableMap<long, DebugPausedContextInfo> Sessions => myModel.ActiveSessions;

  public bool HasActiveDebugSessions() => myModel.ActiveSessions.Any();

  [CanBeNull]
  public DebugPausedContextInfoProxy GetCurrentSessionPausedContextInfo()
  {
    // With no active id, or an unknown id, the result is null and no exception is thrown. A
    // session that is not paused also gives null.
    var sessionId = ActiveSessionId.Maybe.ValueOrDefault;
    if (!sessionId.HasValue) return null;

    var debugSessions = Sessions.GetValueSafe(sessionId.Value);
    return debugSessions?.PausedContextInfo.Maybe.ValueOrDefault;
  }
}
