/*
 * Bundles the per-session services a stack frame needs: properties, extensions and values provider
 * registries, the physical adapter factory, the async frames provider and the session itself. Each
 * property is filled through `[Injected]`, and its setter is `protected internal`, so code outside
 * this assembly and its subclasses cannot replace it.
 */
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Client;

namespace Mono.Debugging.Backend.CallStacks
{
  [DebuggerSessionComponent]
  internal class StackFrameServicesFacade<TFrame> : IStackFrameServicesFacade<TFrame>
  {
    [Injected]
    public IStackFramePropertiesProviders<TFrame> FramePropertiesProviders { get; protected internal set; }
    
    [Injected]
    public IStackFrameExtensionsProviders<TFrame> FrameExtensionsProviders { get; protected internal set; }

    [Injected]
    public IStackFrameValuesProviders<TFrame> ValuesProviders { get; protected internal set; }
    
    [Injected]
    public IFramePhysicalAdapterFactory<TFrame> PhysicalAdapterFactory { get; protected internal set; }
    
    [Injected]
    public IAsyncFramesProvider<TFrame> AsyncFramesProvider { get; protected internal set; }
    
    [Injected]
    public IDebuggerSessionInternal Session { get; protected internal set; }
  }
}
