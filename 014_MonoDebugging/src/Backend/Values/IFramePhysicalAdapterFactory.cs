using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Backend.Values
{
  /// <summary>Creates the adapter that reads a frame of the runtime's own frame type.</summary>
  public interface IFramePhysicalAdapterFactory<in TFrame>
  {
    [NotNull] IFramePhysicalAdapter CreateAdapter([NotNull] IStackFrame<TFrame> frame);
  }
}
