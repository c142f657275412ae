/*
 * Resolves a type identifier at a source position (file, line and column) for the debugger host,
 * using the solution's code model.
 */
using System.Threading.Tasks;
using JetBrains.Debugger.Host;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger;

[SolutionComponent]
public class RiderDebuggerTypeResolver : IDebuggerTypeResolverOnHost
{
  private readonly ISolution mySolution;
  private readonly ILogger myLogger;

  public RiderDebuggerTypeResolver(ISolution solution, ILogger logger)
  {
    mySolution = solution;
    myLogger = logger;
  }

  public Task<string> ResolveType(Lifetime lifetime, string identifier, string fileName, int line, int column)
  {
    myLogger.Trace("Trying to resolve type {0} at {1}:{2}:{3}", identifier, fileName, line, column);
    // The work runs through TypeUtil with the caller's lifetime, so cancelling that lifetime ends
    // the lookup.
    return TypeUtil.TryResolveTypeAtLocation(lifetime, identifier, fileName, line, column, mySolution, myLogger);
  }
}
