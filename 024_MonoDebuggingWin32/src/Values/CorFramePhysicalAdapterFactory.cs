using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Win32.Frames;

namespace Mono.Debugging.Win32.Values
{
  /// <summary>The adapters of the session's frames: a frame of an exception's recorded trace gets the one whose values cannot be read.</summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorFramePhysicalAdapterFactory : IFramePhysicalAdapterFactory<ICorFrame>
  {
    [Injected] public CorDebuggerSession Session { get; protected internal set; }
    [Injected] public IValueServicesFacade<ICorValue> ValueServicesFacade { get; protected internal set; }

    public IFramePhysicalAdapter CreateAdapter(IStackFrame<ICorFrame> frame) =>
      frame.Frame is Snapshot.CorExceptionFrame
        ? new Snapshot.CorFrameExceptionPhysicalAdapter(frame, ValueServicesFacade, Session)
        : new CorFramePhysicalAdapter(frame, ValueServicesFacade, Session);
  }
}
