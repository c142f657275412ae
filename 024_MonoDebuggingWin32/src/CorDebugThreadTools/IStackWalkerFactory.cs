using JetBrains.Annotations;

namespace Mono.Debugging.Win32.CorDebugThreadTools
{
  /// <summary>Creates the walkers of the debuggee's call stacks.</summary>
  public interface IStackWalkerFactory
  {
    [NotNull] IStackWalker CreateStackWalker(StackWalkerType type);
  }
}
