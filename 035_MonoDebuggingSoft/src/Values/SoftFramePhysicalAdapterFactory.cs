/*
 * Session component, registered for the soft debugger type, that builds one
 * SoftFramePhysicalAdapter per stack frame and passes in the injected value services facade.
 */
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Soft.MetadataLite;
using Mono.Debugging.Soft.Utils;
using TypeSystem;

namespace Mono.Debugging.Soft.Values
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftFramePhysicalAdapterFactory : IFramePhysicalAdapterFactory<StackFrame>
  {
    [Injected]
    public IValueServicesFacade<Value> ValueServicesFacade { get; protected internal set; }

    public IFramePhysicalAdapter CreateAdapter(IStackFrame<StackFrame> frame) =>
      new SoftFramePhysicalAdapter(frame, ValueServicesFacade);
  }
}
