using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Client.Steppers
{
  /// <summary>Picks frames a step does not stop in (it steps out of them).</summary>
  public interface IFrameFilter
  {
    bool SkipFrame([NotNull] IStackFrame frame);
  }
}
