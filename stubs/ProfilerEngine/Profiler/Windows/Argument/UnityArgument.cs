// Stand-in for the profiling engine's UnityArgument: a game-engine editor or player that the profiler starts on its Mono runtime.
namespace JetBrains.Profiler.Windows.Argument
{
  public class UnityArgument : StandaloneArgument
  {
    public string MonoRuntimePath { get; set; }
  }
}
