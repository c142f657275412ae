/*
 * Exposes an observable dictionary of protocol sessions keyed by session identifier.
 */
using JetBrains.DataFlow;
using JetBrains.Rider.Model;
using global::DPA.Core.Model.Id;

namespace JetBrains.DPA.Ide.Rider.Monitoring
{
  public interface IMonitoringToolSessions
  {
    IDictionaryEvents<SessionId, ProtocolSession> Sessions { get; }
  }
}
