// Stand-in for the vendor platform's StackTracePathResolverCache: the files that the paths of stack
// traces were resolved to, for the solution's lifetime.
using System.Collections.Concurrent;
using JetBrains.ProjectModel;

namespace JetBrains.IDE.StackTrace
{
  [SolutionComponent]
  public class StackTracePathResolverCache
  {
    internal ConcurrentDictionary<string, string> Paths { get; } = new ConcurrentDictionary<string, string>();
  }
}
