using Mono.Debugging.Client.DebuggerOptions;

namespace Mono.Debugging.Win32.CorDebugThreadTools
{
  /// <summary>Which frames a walk lists: all the runtime's (with its internal frames) or the managed ones only.</summary>
  public enum StackWalkerType
  {
    Full,
    ManagedOnly
  }
}

namespace Mono.Debugging.Win32.Utils
{
  using Mono.Debugging.Win32.CorDebugThreadTools;

  public static class StackWalkerTypeEx
  {
    /// <summary>With the minimum the runtime requires, only the managed frames are walked.</summary>
    public static StackWalkerType ToWalkerType(this DebugKind kind) =>
      kind == DebugKind.MinimumRequired ? StackWalkerType.ManagedOnly : StackWalkerType.Full;
  }
}
