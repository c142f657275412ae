using Debugger.Common;
using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.Utils
{
  public static class CorSymbolUtil
  {
    /// <summary>The method of the function as its module's symbols know it; null without symbols.</summary>
    [CanBeNull]
    public static IManagedSymbolMethod GetSymbolMethod([NotNull] ICorDebugFunction function, [NotNull] CorDebuggerSession session, bool readAdditionalSequencePoints = true) =>
      session.GetModuleSymbols(function.GetModule())?.GetMethod(function.GetToken(), SymbolsSourceType.PdbFile, readAdditionalSequencePoints);
  }
}
