using JetBrains.Annotations;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Client
{
  /// <summary>The call of the current line that the user chose to step into ("smart step into").</summary>
  public sealed class SmartStepIntoInfo
  {
    public SmartStepIntoInfo(uint methodToken, [NotNull] SmartStepIntoElement element)
    {
      MethodToken = methodToken;
      Element = element;
    }

    /// <summary>The method whose line makes the call.</summary>
    public uint MethodToken { get; }

    /// <summary>The chosen call, at its instruction's offset.</summary>
    [NotNull] public SmartStepIntoElement Element { get; }
  }
}
