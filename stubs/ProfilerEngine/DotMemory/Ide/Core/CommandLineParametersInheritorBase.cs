// Stand-in for the memory profiler's CommandLineParametersInheritorBase: passes the options that
// a subclass names from the IDE's command line on to the profiler, as `/Key` or, for an option
// with a value, `/Key=Value`; options the IDE was not started with are not passed.
using System.Collections.Generic;
using JetBrains.Application.Hosting;

namespace DotMemory.Ide.Core
{
  public abstract class CommandLineParametersInheritorBase : ICommandLineParametersInheritor
  {
    private readonly IProductCommandLine myCommandLine;
    private readonly List<string> myArguments = new List<string>();

    protected CommandLineParametersInheritorBase(IProductCommandLine commandLine)
    {
      myCommandLine = commandLine;
    }

    public IReadOnlyList<string> InheritedArguments => myArguments;

    protected void Inherit(string key, bool withValue)
    {
      if (!myCommandLine.IsKeyDefined(key)) return;
      myArguments.Add(withValue ? $"/{key}={myCommandLine.GetValue(key)}" : $"/{key}");
    }
  }
}
