/*
 * Builds per-thread helpers for the CorDebug debugger type from services injected into its
 * properties. Each call returns a new object built from whatever the properties hold at that
 * moment, so they must be injected before either method is used.
 */
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Win32.CorDebugThreadTools;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.RuntimeEventProcessing;
using TypeSystem;

namespace Mono.Debugging.Win32.Threads
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorThreadShimsFactory : IThreadShimsFactory<ICorThread>
  {
    [Injected]
    public CorDebuggerSession Session { get; protected internal set; }

    [Injected]
    public ITypeUniverse TypeUniverse { get; protected internal set; }

    [Injected]
    public IValueRoleFactory<ICorValue> RoleFactory { get; protected internal set; }

    [Injected]
    public IStackWalkerFactory StackWalkerFactory { get; protected internal set; }

    [Injected]
    public IStackFrameServicesFacade<ICorFrame> FrameServicesFacade { get; protected internal set; }

    [Injected]
    public CorExceptionEventsProcessor ExceptionEventsProcessor { get; protected internal set; }

    /// <summary>
    /// The adapter receives the session, type universe, role factory, stack walker factory and
    /// exception event processor.
    /// </summary>
    public IThreadPhysicalAdapter CreatePhysicalAdapter(IThread<ICorThread> thread)
    {
      return new CorThreadPhysicalAdapter(thread, Session, TypeUniverse, RoleFactory, StackWalkerFactory, ExceptionEventsProcessor);
    }

    /// <summary>
    /// The call stack works on frames through the injected frame services facade rather than
    /// through the stack walker factory.
    /// </summary>
    public ICallStack CreateCallStack(IThread<ICorThread> thread)
    {
      return new CallStack<ICorThread, ICorFrame>(thread, Session, FrameServicesFacade);
    }
  }
}
