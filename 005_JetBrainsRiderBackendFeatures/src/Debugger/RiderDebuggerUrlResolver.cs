/*
 * For each debugger session, answers the worker's URL-resolution requests by passing the checksum,
 * algorithm, URL and project location to DebuggerUrlResolver.
 */
using System.Threading.Tasks;
using JetBrains.Debugger.Host;
using JetBrains.Debugger.Host.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model.DebuggerHostToWorker;

namespace JetBrains.Rider.Backend.Features.Debugger;

[SolutionComponent]
public class RiderDebuggerUrlResolver : IDebuggerFeatureHost
{
  private readonly ISolution mySolution;
  private readonly DebuggerUrlResolver myDebuggerUrlResolver;

  public RiderDebuggerUrlResolver(ISolution solution, DebuggerUrlResolver debuggerUrlResolver)
  {
    mySolution = solution;
    myDebuggerUrlResolver = debuggerUrlResolver;
  }

  public void RegisterDebuggerSession(Lifetime debuggerSessionLifetime, long sessionId,
    DebuggerWorkerToHostModel model)
  {
    // The handler is bound per session and runs on the solution's task scheduler, so resolution
    // happens under the solution's threading rules.
    model.ResolveUrl.Set(ResolveUrlAsync, mySolution.Locks.Tasks.Scheduler);
  }

  private async Task<ResolveUrlResult?> ResolveUrlAsync(Lifetime lifetime, ResolveUrlArg arg)
  {
    var result = await myDebuggerUrlResolver.ResolveUrlAsync(lifetime, arg.AlgorithmId, arg.Checksum, arg.Url,
      arg.ProjectLocation);
    // A null result is passed back as null, so the worker can tell "not found" apart from a
    // resolved URL.
    return result != null ? new ResolveUrlResult(result) : null;
  }
}
