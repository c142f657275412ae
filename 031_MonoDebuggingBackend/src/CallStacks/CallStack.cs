/*
 * Builds the call stack of one debugger thread: the raw frames, the top raw frame, wrapped frames
 * and async frames. The thread's physical adapter must be a frame enumerator, and each list is
 * held in a timestamped value that the session creates from a delegate. Wrapped frames are built
 * by index over the raw list. Async frames are derived from the wrapped frames, so reading
 * AsyncFrames also needs Frames and the raw frames. Both enumerations run under a cancellation
 * cookie with the OnSessionContinue policy.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Diagnostics;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Tools;
using Mono.Debugging.Utils;

namespace Mono.Debugging.Backend.CallStacks
{
  public class CallStack<TThread, TFrame> : ICallStack<TFrame>
  {
    private readonly IStackFrameServicesFacade<TFrame>          myFrameServices;
    private readonly IThread<TThread>                           myThread;
    private readonly IDebuggerSessionInternal                   mySession;
    private readonly TimestampedValue<IReadOnlyList<TFrame>>    myPhysicalFrames;
    private readonly TimestampedValue<TFrame>                   myPhysicalTopFrame;
    private readonly TimestampedValue<List<StackFrame<TFrame>>> myFrames;
    private readonly TimestampedValue<List<IStackFrame<TFrame>>> myAsyncFrames;
    
    public CallStack(IThread<TThread> thread, IDebuggerSessionInternal session, IStackFrameServicesFacade<TFrame> frameServices)
    {
      myThread        = thread;
      mySession       = session;
      myFrameServices = frameServices;

      // A direct cast, so an adapter that does not implement IFrameEnumerator throws
      // InvalidCastException here, at construction time.
      var frameEnumerator = (IFrameEnumerator<TFrame>)thread.PhysicalAdapter;
      
      myPhysicalFrames   = session.CreateTimestampedValue(() => frameEnumerator.EnumerateFrames());
      myPhysicalTopFrame = session.CreateTimestampedValue(() => frameEnumerator.GetTopFrame());
      // ToList runs the whole GetFrames iterator, so its cancellation checks happen while this
      // value is computed, not later when callers enumerate it.
      myFrames           = session.CreateTimestampedValue(() => GetFrames().ToList());
      myAsyncFrames      = session.CreateTimestampedValue(() => GetAsyncFrames().ToList());
    }

    public IReadOnlyList<TFrame>                    RawFrames  => myPhysicalFrames.Value;
    public IReadOnlyList<IStackFrame<TFrame>>       AsyncFrames  => myAsyncFrames.Value;
    TFrame ICallStack<TFrame>.PhysicalTopFrame => myPhysicalTopFrame.Value;

    /// <summary>
    /// Null when the raw stack is empty, since Frames then has no elements.
    /// </summary>
    public IStackFrame<TFrame> TopFrame  => Frames.FirstOrDefault();
    /// <summary>
    /// Counts raw frames, which matches Frames because GetFrames yields exactly one wrapper per raw
    /// index.
    /// </summary>
    public int                 FrameCount => myPhysicalFrames.Value.Count;

    public IThread        Thread => myThread;
    public IReadOnlyList<IStackFrame<TFrame>> Frames => myFrames.Value;

    #region ICallStack implementation

    IReadOnlyList<Client.CallStacks.IStackFrame> ICallStack.  Frames      => Frames;
    Client.CallStacks.IStackFrame                 ICallStack.TopFrame     => TopFrame;
    IReadOnlyList<Client.CallStacks.IStackFrame>   ICallStack.AsyncFrames => AsyncFrames;

    #endregion

    private IEnumerable<StackFrame<TFrame>> GetFrames()
    {
      using (var cookie = mySession.OperationsController.GetCancellationCookie("Get frames", CancellationPolicy.OnSessionContinue))
      {
        for (int i = 0; i < myPhysicalFrames.Value.Count; i++)
        {
          // Checked once per frame, so a resumed session stops the build partway through a deep
          // stack.
          cookie.Token.ThrowIfCancellationRequested();

          // Each wrapper knows only this stack and its index, e.g. index 0 is the top raw frame.
          var stackFrame = new StackFrame<TFrame>(this, i, myFrameServices);
          yield return stackFrame;
        }
      }
    }

    private IEnumerable<IStackFrame<TFrame>> GetAsyncFrames()
    {
      using (var cookie = mySession.OperationsController.GetCancellationCookie("Get async frames", CancellationPolicy.OnSessionContinue))
      {
        // Gets the wrapped frames plus an empty collection expression and passes on the cookie's
        // token.
        var result = myFrameServices.AsyncFramesProvider.GetAsyncFrames(myFrames.Value, [], cookie.Token);
        foreach (var stackFrame in result)
        {
          cookie.Token.ThrowIfCancellationRequested();
          yield return stackFrame;
        }
      }
    }
  }
}
