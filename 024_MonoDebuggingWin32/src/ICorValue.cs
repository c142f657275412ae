using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32
{
  /// <summary>
  /// A value of the debuggee as the CLR debugging API gives it. Reading <see cref="Value"/> may fail
  /// (a value of a frame that is gone, say) with a value error.
  /// </summary>
  public interface ICorValue
  {
    [NotNull] ICorDebugValue Value { get; }
  }
}
