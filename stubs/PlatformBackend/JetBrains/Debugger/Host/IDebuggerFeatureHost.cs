// Stand-in for the vendor platform's IDebuggerFeatureHost: a solution component that serves each
// debugger session, through the model of the session's worker, while the session lasts.
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.DebuggerHostToWorker;

namespace JetBrains.Debugger.Host
{
  public interface IDebuggerFeatureHost
  {
    void RegisterDebuggerSession(Lifetime debuggerSessionLifetime, long sessionId, DebuggerWorkerToHostModel model);
  }
}
