using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32
{
  /// <summary>The metadata of the runtime's functions and types, read from their modules' metadata.</summary>
  public static class CorMetadataUtil
  {
    /// <summary>The method of the function, with its declaring type; null when its module's metadata cannot be read.</summary>
    [CanBeNull]
    public static MethodSpecification GetMethodInfo([NotNull] ICorDebugFunction function, [NotNull] CorDebuggerSession session) =>
      session.GetMetadataForModule(function.GetModule())?.GetMethodFromToken(function.GetToken());
  }
}
