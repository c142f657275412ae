using JetBrains.Profiler.Configuration.Argument;
using JetBrains.Profiler.Windows.Options;

namespace JetBrains.DotTrace.Ide.Core.Common.Interfaces
{
  /// <summary>
  /// What the IDE adds to a profiling configuration: the program to profile and the environment
  /// variables to start it with.
  /// </summary>
  public sealed class IdeProfilingConfiguration
  {
    private IdeProfilingConfiguration(IArgument argument, KeyValueItem[] environmentVariables)
    {
      Argument = argument;
      EnvironmentVariables = environmentVariables;
    }

    public IArgument Argument { get; }
    public KeyValueItem[] EnvironmentVariables { get; }

    public static IdeProfilingConfiguration Create(IArgument argument, KeyValueItem[] environmentVariables = null) =>
      new IdeProfilingConfiguration(argument, environmentVariables);
  }
}
