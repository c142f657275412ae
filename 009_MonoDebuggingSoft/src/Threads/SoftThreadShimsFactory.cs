/*
 * Builds the per-thread pieces for the soft debugger: an adapter that reads a ThreadMirror's id,
 * name, state and frames, and a call stack made from the generic CallStack over the machine's
 * StackFrame type. Both take the thread's IThread wrapper; the call stack also takes the session
 * and the frame services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using StackFrame = Mono.Debugger.Soft.StackFrame;

namespace Mono.Debugging.Soft.Threads
{
  /// <summary>Reads a thread of the virtual machine and makes its call stack from the machine's frames.</summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftThreadShimsFactory : IThreadShimsFactory<ThreadMirror>
  {
    private readonly IDebuggerSessionInternal mySession;
    /// <summary>
    /// Lazy, so the frame services are resolved only when the first call stack is created, not when
    /// this factory is built.
    /// </summary>
    private readonly Lazy<IStackFrameServicesFacade<StackFrame>> myFrameServices;

    public SoftThreadShimsFactory(IDebuggerSessionInternal session, Lazy<IStackFrameServicesFacade<StackFrame>> frameServices)
    {
      mySession = session;
      myFrameServices = frameServices;
    }

    public IThreadPhysicalAdapter CreatePhysicalAdapter(IThread<ThreadMirror> thread) => new Adapter(thread);

    public ICallStack CreateCallStack(IThread<ThreadMirror> thread) =>
      new CallStack<ThreadMirror, StackFrame>(thread, mySession, myFrameServices.Value);

    private sealed class Adapter : IThreadPhysicalAdapter, IFrameEnumerator<StackFrame>
    {
      // The thread is read when asked for: the adapter is made while the thread's wrapper is.
      private readonly IThread<ThreadMirror> myThread;

      public Adapter(IThread<ThreadMirror> thread) => myThread = thread;

      public long GetId() => myThread.Thread.Id;

      public string GetName() => myThread.Thread.Name;

      public System.Threading.ThreadState GetState() => myThread.Thread.ThreadState;

      public IValueReference GetActiveExceptionReference() => null;

      /// <summary>
      /// Each call asks the mirror again; nothing is kept in the adapter between calls.
      /// </summary>
      public IReadOnlyList<StackFrame> EnumerateFrames() => myThread.Thread.GetFrames();

      /// <summary>
      /// The top frame is the first one GetFrames returns; FirstOrDefault gives null when the
      /// thread has no frames.
      /// </summary>
      public StackFrame GetTopFrame() => myThread.Thread.GetFrames().FirstOrDefault();
    }
  }
}
