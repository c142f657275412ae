// Stand-in for the memory profiler's ICommandLineParametersInheritor: the options of the IDE's
// own command line that are passed on to the profiler it starts.
using System.Collections.Generic;

namespace DotMemory.Ide.Core
{
  public interface ICommandLineParametersInheritor
  {
    IReadOnlyList<string> InheritedArguments { get; }
  }
}
