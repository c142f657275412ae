// Stand-in for the vendor platform's StackTracePathResolverCache: the files of the solution that stack traces name (resolved when asked).
using JetBrains.ProjectModel;

namespace JetBrains.IDE.StackTrace
{
  [SolutionComponent]
  public class StackTracePathResolverCache
  {
  }
}
