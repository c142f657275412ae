/*
 * Keeps one assembly reference cookie per file path, shared across the debugger sessions that its
 * owner creates. The cookies are disposed together, under the solution write lock, only when the
 * solution lifetime terminates, and each disposal is logged.
 */
using System.Collections.Generic;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.Sessions
{
  internal class DebuggerSessionsAssemblies
  {
    private readonly Dictionary<FileSystemPath, IAssemblyCookie> myLoadedAssemblyCookies = new Dictionary<FileSystemPath, IAssemblyCookie>();

    public DebuggerSessionsAssemblies(Lifetime solutionLifetime, IShellLocks locks, ILogger logger)
    {
      solutionLifetime.OnTermination(() => {
      using var pp = locks.UsingWriteLock();
      foreach (var cookies in myLoadedAssemblyCookies.Values)
      {
        cookies.Dispose();
        logger.Verbose("Assembly {0} from debugger removed", cookies.Assembly.Location);
      }
    });
    }
      

    /// <summary>
    /// Dictionary.Add throws on a path that is already present, so callers check TryGetCookie
    /// first.
    /// </summary>
    public void Add(FileSystemPath path, IAssemblyCookie cookie) => myLoadedAssemblyCookies.Add(path, cookie);
    
    public bool TryGetCookie(FileSystemPath path, out IAssemblyCookie cookie) => myLoadedAssemblyCookies.TryGetValue(path, out cookie);
  }
}
