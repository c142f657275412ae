using System.Linq;
using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Threads;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  /// <summary>The position of a stepping thread, and the step ranges the runtime's stepper takes.</summary>
  public static class CorStepperUtils
  {
    /// <summary>
    /// The thread's process and top frame with its function, module, method (of the symbols and of the
    /// metadata), IL offset and the IL range of the sequence point there; each null (0) where the
    /// thread or the module does not tell.
    /// </summary>
    public static (ICorDebugProcess, ICorFrame, ICorDebugFunction, ICorDebugModule, IManagedSymbolMethod, MethodSpecification, uint,
      (uint, SequencePointRange?)) GetStepProperties([NotNull] CorDebuggerSession session, [NotNull] ICorThread thread)
    {
      var process = thread.CorDebugThread.GetProcess();
      var frame = CorFrameBase.Create(session.DebugKind, thread.CorDebugThread.GetActiveFrame());
      var function = frame?.GetFunctionSafe();
      if (function == null)
        return (process, frame, null, null, null, null, 0, (0, null));
      var method = CorSymbolUtil.GetSymbolMethod(function, session);
      var ilOffset = (frame as ICorIlFrame)?.GetIPAndMappingResultSafe()?.IP ?? 0;
      return (process, frame, function, function.GetModule(), method, CorMetadataUtil.GetMethodInfo(function, session), function.GetToken(),
        (ilOffset, method == null ? null : GetSequencePointRange(method, ilOffset, function)));
    }

    /// <summary>From the sequence point of the offset to the next sequence point, or to the end of the method's IL after the last.</summary>
    [CanBeNull]
    private static SequencePointRange? GetSequencePointRange([NotNull] IManagedSymbolMethod method, uint ilOffset, [NotNull] ICorDebugFunction function)
    {
      var sequencePoint = ManagedSymbolsUtil.GetSequencePoint(method, ilOffset, true);
      if (sequencePoint == null)
        return null;
      var next = method.SequencePoints.Where(x => x.Offset > sequencePoint.Offset).Select(x => (uint?)x.Offset).Min();
      uint size = 0;
      if (next == null && (function.TryGetILCode(out var code) < 0 || code.GetSize(out size) < 0))
        return null;
      return new SequencePointRange((uint)sequencePoint.Offset, next ?? size);
    }

    public static COR_DEBUG_STEP_RANGE ToCorStepRange(this SequencePointRange range) =>
      new() { startOffset = range.StartOffset, endOffset = range.EndOffset };
  }
}
