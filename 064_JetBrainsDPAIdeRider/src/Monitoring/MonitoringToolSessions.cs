/*
 * Mirrors the protocol model's map of DPA sessions into a local observable dictionary, wrapping
 * each raw key in a SessionId. The subscription is deferred until the scope runner runs its
 * callbacks, and it lasts for the given lifetime.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Util;
using global::DPA.Core.Assembler;
using global::DPA.Core.Model.Id;

namespace JetBrains.DPA.Ide.Rider.Monitoring
{
  public class MonitoringToolSessions : IMonitoringToolSessions
  {
    public IDictionaryEvents<SessionId, ProtocolSession> Sessions { get; }

    public MonitoringToolSessions(Lifetime lifetime, ISolution solution, IScopeRunner runner)
    {
      // The dictionary is created before any subscription, so consumers can attach to Sessions as
      // soon as construction finishes.
      Sessions = new DictionaryEvents<SessionId, ProtocolSession>("MonitoringToolSessions", null);

      var model = solution.GetProtocolSolution().GetMonitoringToolModel();

      runner.OnRun(() =>
      {
        model.DpaSessions.AdviseAddRemove(lifetime, (addRemove, sessionId, dpaSession) =>
        {
          switch (addRemove)
          {
            case AddRemove.Add:
              // An added session is stored under a new SessionId built from the model's key.
              Sessions.Add(new SessionId(sessionId), dpaSession);
              break;
              
            case AddRemove.Remove:
              Sessions.Remove(new SessionId(sessionId));
              break;
              
            default:
              // Only add and remove notifications are handled, and any other kind throws.
              throw new ArgumentOutOfRangeException(nameof(addRemove), addRemove, null);
          }
        });
      });
    }
  }
}
