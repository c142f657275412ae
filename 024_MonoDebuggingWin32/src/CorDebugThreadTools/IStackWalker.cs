using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.CorDebugThreadTools
{
  /// <summary>Lists the frames of a stopped thread's call stack, top first.</summary>
  public interface IStackWalker
  {
    [NotNull] IReadOnlyList<ICorDebugFrame> Walk([NotNull] ICorDebugThread thread);
  }
}
