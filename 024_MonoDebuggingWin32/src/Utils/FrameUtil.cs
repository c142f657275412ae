using System.Diagnostics;
using Debugger.Common;
using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.ModuleSymbols;
using Mono.Debugging.Win32.Frames;

namespace Mono.Debugging.Win32.Utils
{
  public static class FrameUtil
  {
    /// <summary>The sequence point of the frame's IL offset in the module's symbols; null for a frame that runs no IL or has none.</summary>
    [CanBeNull]
    public static IManagedSequencePoint GetSequencePoint([NotNull] this ICorFrame frame, [CanBeNull] IModuleSymbols symbols, SymbolsSourceType symbolsSourceType,
      bool skipHidden = true)
    {
      if (frame is not ICorIlFrame ilFrame || ilFrame.GetIPAndMappingResultSafe() is not { } ip)
        return null;
      var method = symbols?.GetMethod(frame.GetFunctionTokenSafe(), symbolsSourceType);
      return method == null ? null : ManagedSymbolsUtil.GetSequencePoint(method, ip.IP, skipHidden);
    }

    /// <summary>Where the frame's code comes from: its document tells first; a hidden frame's or one the document does not tell of is the external code rules'.</summary>
    public static StackFrameOrigin GetFrameOrigin([NotNull] this ICorFrame frame, [CanBeNull] IManagedSequencePoint sequencePoint, bool isDebuggerHidden,
      [NotNull] CorExternalCodeInfoProvider externalCodeInfoProvider)
    {
      var origin = isDebuggerHidden ? StackFrameOrigin.Unknown : sequencePoint?.Document.Origin.ToFrameOrigin() ?? StackFrameOrigin.Unknown;
      return origin != StackFrameOrigin.Unknown ? origin : externalCodeInfoProvider.GetFrameInfo(frame.GetCorDebugFrame()).ToFrameOrigin();
    }

    /// <summary>Whether the method is hidden from the debugger (stepped through, not shown); null when there is no method.</summary>
    public static bool? IsDebuggerHidden([CanBeNull] IMetadataMethod method, [NotNull] CorDebuggerSession session) =>
      method?.HasAttributeOfTypes(typeof(DebuggerHiddenAttribute), typeof(DebuggerStepThroughAttribute), typeof(DebuggerNonUserCodeAttribute));
  }
}
