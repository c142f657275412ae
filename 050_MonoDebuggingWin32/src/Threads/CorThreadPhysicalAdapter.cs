/*
 * Exposes one debuggee thread to the backend: its active exception, stack frames, name, id and
 * state, all read through the thread's underlying CorDebug thread. The session's debug kind
 * selects both the stack walker and the kind of frame wrapper. The active exception combines what
 * the exception event processor recorded with what the thread itself reports.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.Util.Logging;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Win32.CorDebugThreadTools;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.RuntimeEventProcessing;
using Mono.Debugging.Win32.Utils;
using TypeSystem;

namespace Mono.Debugging.Win32.Threads
{
  public class CorThreadPhysicalAdapter : IThreadPhysicalAdapter<ICorValue>, IFrameEnumerator<ICorFrame>
  {
    private readonly IThread<ICorThread> myThread;
    private readonly CorDebuggerSession mySession;
    private readonly ITypeUniverse myTypeUniverse;
    private readonly IValueRoleFactory<ICorValue> myRoleFactory;
    private readonly IStackWalkerFactory myStackWalkerFactory;
    private readonly CorExceptionEventsProcessor myExceptionEventsProcessor;

    public CorThreadPhysicalAdapter(
      IThread<ICorThread> thread,
      CorDebuggerSession session,
      ITypeUniverse typeUniverse,
      IValueRoleFactory<ICorValue> roleFactory,
      IStackWalkerFactory stackWalkerFactory,
      CorExceptionEventsProcessor exceptionEventsProcessor)
    {
      myThread = thread;
      mySession = session;
      myTypeUniverse = typeUniverse;
      myRoleFactory = roleFactory;
      myStackWalkerFactory = stackWalkerFactory;
      myExceptionEventsProcessor = exceptionEventsProcessor;
    }

    /// <summary>
    /// The exception recorded by the event processor for this thread takes precedence. The thread's
    /// current exception is consulted only when none was recorded, and null means neither source
    /// has one.
    /// </summary>
    public ICorValue GetActiveException()
    {
      var exception = myExceptionEventsProcessor.GetExceptionForThread(myThread.Thread.CorDebugThread) ?? myThread.Thread.CorDebugThread.GetCurrentException();
      if (exception == null)
        return null;
      return SimpleCorValue.Create(exception);
    }

    public IReadOnlyList<ICorFrame> EnumerateFrames()
    {
      var kind = mySession.Options.DebugKind;
      var frameWalker = myStackWalkerFactory.CreateStackWalker(kind.ToWalkerType());
      // Frames that CorFrameBase.Create cannot wrap come back null and are filtered out; ToList
      // gives callers a fixed snapshot.
      return frameWalker.Walk(myThread.Thread.CorDebugThread).Select(x => CorFrameBase.Create(kind, x)).Where(x => x != null).ToList();
    }

    /// <summary>
    /// Unlike EnumerateFrames, this returns a null result from CorFrameBase.Create as is.
    /// </summary>
    public ICorFrame GetTopFrame() => CorFrameBase.Create(mySession.Options.DebugKind, myThread.Thread.CorDebugThread.GetActiveFrame());

    public long GetId()
    {
      return myThread.Thread.ThreadId;
    }

    public string GetName()
    {
      return myThread.Thread.CorDebugThread.GetFriendlyThreadName(mySession);
    }

    public System.Threading.ThreadState GetState()
    {
      // A non-negative HRESULT means GetUserState succeeded, and its state is cast straight to
      // ThreadState; on failure the thread is reported as Unstarted.
      return myThread.Thread.CorDebugThread.GetUserState(out var state) >= 0 ? (System.Threading.ThreadState)state : System.Threading.ThreadState.Unstarted;
    }

    public bool HasActiveException => GetActiveException() != null;

    public IValueReference GetActiveExceptionReference()
    {
      if (!HasActiveException)
        return null;
      return new ActiveExceptionValueReference<ICorValue>(myThread, myTypeUniverse, myRoleFactory);
    }
  }
}
