using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.Frames
{
  /// <summary>A frame of a managed method, at an IL offset.</summary>
  public interface ICorIlFrame : ICorFrame
  {
    [CanBeNull] new ICorDebugILFrame GetCorDebugFrame();

    IpAndMappingResult GetIPAndMappingResult();

    /// <summary>Null when the runtime cannot tell the frame's offset.</summary>
    IpAndMappingResult? GetIPAndMappingResultSafe();

    uint GetLocalsCount();

    uint GetArgumentsCount();

    [NotNull] ICorValue GetArgument(int argumentIndex);

    [NotNull] ICorValue GetLocalVariable(int index);
  }
}
