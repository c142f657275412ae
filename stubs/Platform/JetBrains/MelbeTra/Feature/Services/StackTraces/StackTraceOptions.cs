// Stand-in for the vendor platform's StackTraceOptions: the settings of the stack-trace parser, read as a state.
using JetBrains.Application;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces
{
  [ShellComponent]
  public class StackTraceOptions
  {
    public State GetState() => new State();

    /// <summary>The settings as they were when read.</summary>
    public sealed class State
    {
    }
  }
}
