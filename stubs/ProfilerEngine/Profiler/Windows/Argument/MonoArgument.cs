// Stand-in for the profiling engine's MonoArgument: a program that the profiler starts on the Mono runtime.
namespace JetBrains.Profiler.Windows.Argument
{
  public class MonoArgument : StandaloneArgument
  {
    public string MonoRuntimePath { get; set; }
  }
}
