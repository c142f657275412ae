/*
 * Lets frame code reach every provider it needs through one object. Every member is annotated
 * NotNull, so implementations must supply all six.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Backend.Values;

namespace Mono.Debugging.Backend.CallStacks
{
  /// <summary>The per-session services a frame of the runtime's frame type needs.</summary>
  public interface IStackFrameServicesFacade<TFrame>
  {
    [NotNull] IStackFramePropertiesProviders<TFrame> FramePropertiesProviders { get; }

    [NotNull] IStackFrameExtensionsProviders<TFrame> FrameExtensionsProviders { get; }

    [NotNull] IStackFrameValuesProviders<TFrame> ValuesProviders { get; }

    [NotNull] IFramePhysicalAdapterFactory<TFrame> PhysicalAdapterFactory { get; }

    [NotNull] IAsyncFramesProvider<TFrame> AsyncFramesProvider { get; }

    [NotNull] IDebuggerSessionInternal Session { get; }
  }
}
