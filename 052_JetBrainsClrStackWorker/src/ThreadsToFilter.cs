/*
 * Decides whether a thread's call stack is made up only of frames from a fixed set of idle or
 * infrastructure frames. These include thread-pool waits, timer threads, socket receive loops,
 * watchdog sleeps and dispatcher message pumps. The caller passes the stack as an array of frame
 * strings, and each one is compared against a static hash set. The answer is true only when no
 * frame falls outside that set. The set is built once, when the class is first used. No code here
 * changes it afterwards, so calls only read it.
 */
using System;
using System.Collections.Generic;

namespace JetBrains.ClrStack.Worker
{
  /// <summary>
  /// The only state is the readonly frame set. Matching uses the default string equality of
  /// HashSet&lt;string&gt;, which is ordinal and case-sensitive. A frame must therefore match
  /// character for character, including parameter lists, ByRef markers and generic argument
  /// brackets. A frame printed with different casing or spacing, or with the signature of another
  /// overload, is not recognised.
  /// </summary>
  public static class ThreadsToFilter
  {
    /// <summary>
    /// Returns true when every element of frames is in the set, and false as soon as one is not. An
    /// empty array yields true because the loop never runs. A null array throws
    /// NullReferenceException from the foreach. A null element is simply not found and yields
    /// false. Example: {"System.Threading.Thread.Sleep(Int32)",
    /// "System.Threading.Thread.StartCallback()"} returns true. Adding "MyApp.Job.Run()" to that
    /// array makes it return false at that element.
    /// </summary>
    public static bool IsWellKnownThread(String[] frames)
    {
      // Frame order and count do not matter, because each element is checked for membership on its
      // own. The same frames in any order, or with one repeated many times, give the same answer.
      // The check cannot tell how the thread reached these frames; it only knows that nothing
      // outside the list is on the stack.
      foreach (String frame in frames)
      {
        // Each lookup is a hash probe keyed on the whole string, so the cost per frame stays the
        // same whatever the size of the list. The loop stops at the first unknown frame. Example:
        // for a ten-frame stack whose second frame is application code, only two lookups run
        // before false is returned.
        if (!ourFramesToFilter.Contains(frame))
        {
          // One unlisted frame is enough to report the thread as not well known. To hide a new
          // kind of idle thread, every frame of its stack must be added to the set, not just its
          // entry point.
          return false;
        }
      }

      // Reached only when every frame was found, which includes the zero-frame case. Callers that
      // need to treat empty stacks differently must check the length themselves.
      return true;
    }
    
    /// <summary>
    /// Entries mix several stack shapes. There are bracketed entries such as [InlinedCallFrame] and
    /// [GCFrame], and Windows interop frames through Kernel32, Winsock and User32Dll. There are
    /// Unix interop frames through Interop+Sys, and generic instantiations naming both
    /// System.Private.CoreLib and mscorlib, so one list covers stacks from different runtimes and
    /// operating systems. Because matching is exact, names differing only in a numeric suffix need
    /// separate entries. Examples are DisplayClass34_1 and DisplayClass32_1, or PInvoke|50_0 and
    /// PInvoke|51_0. SingleThreadScheduler.Run() appears twice; the initializer's Add returns false
    /// for the repeat rather than throwing.
    /// </summary>
    private static readonly HashSet<String> ourFramesToFilter = new()
    {
      "",
      "[InlinedCallFrame]",
      "Interop+Kernel32.GetQueuedCompletionStatus(IntPtr, UInt32 ByRef, UIntPtr ByRef, IntPtr ByRef, Int32)",
      "System.Threading.LowLevelLifoSemaphore.WaitForSignal(Int32)",
      "System.Threading.LowLevelLifoSemaphore.Wait(Int32, Boolean)",
      "System.Threading.PortableThreadPool+WorkerThread.WorkerThreadStart()",
      "[DebuggerU2MCatchHandlerFrame]",
      "System.Threading.PortableThreadPool+IOCompletionPoller.Poll()",
      "[HelperMethodFrame] (System.Threading.WaitHandle.WaitOneCore)",
      "System.Threading.WaitHandle.WaitOneNoCheck(Int32)",
      "JetBrains.Application.Threading.Tasks.Scheduler.JetScheduler.ManagerThreadProc()",
      "System.Threading.PortableThreadPool+GateThread.GateThreadStart()",
      "System.Threading.TimerQueue.TimerThread()",
      "[HelperMethodFrame] (System.Threading.WaitHandle.WaitMultipleIgnoringSyncContext)",
      "System.Threading.SynchronizationContext.WaitHelper(IntPtr[], Boolean, Int32)",
      "JetBrains.Application.Threading.Tasks.Scheduler.WaitCountSyncContext.Wait(IntPtr[], Boolean, Int32)",
      "[HelperMethodFrame_1OBJ] (System.Threading.Monitor.ObjWait)",
      "JetBrains.Application.Threading.Tasks.Scheduler.JetSchedulerThread.ThreadPoolProc()",
      "JetBrains.Application.Threading.Tasks.Scheduler.JetSchedulerThread.StartProc()",
      "[InlinedCallFrame] (JetBrains.Interop.WinApi.User32Dll.MsgWaitForMultipleObjectsEx)",
      "ILStubClass.IL_STUB_PInvoke(UInt32, Void**, Int32, UInt32, UInt32)",
      "JetBrains.Util.Concurrency.WinDispatcherImpl.JetBrains.Threading.IPlatformSpecificJetDispatcherThreadUnderlyingTransport.PumpMessagesOnce(System.TimeSpan)",
      "JetBrains.Threading.RunsAndSleeps.RunOrSleep(System.Func`1<Boolean>, JetBrains.DataFlow.IProperty`1<Boolean>, System.TimeSpan, JetBrains.Threading.OnWaitTimeout)",
      "JetBrains.Threading.JetDispatcher.Run()",
      "JetBrains.Threading.JetDispatcher+<>c__DisplayClass34_1.<CreateDispatcherThread>b__1()",
      "JetBrains.Threading.ByteBufferAsyncProcessor.ThreadProc()",
      "JetBrains.Threading.ByteBufferAsyncProcessor.ThreadProcCatchAbort()",
      "Interop+Winsock.<recv>g____PInvoke|12_0(IntPtr, Byte*, Int32, System.Net.Sockets.SocketFlags)",
      "Interop+Winsock.recv(System.Net.Sockets.SafeSocketHandle, Byte*, Int32, System.Net.Sockets.SocketFlags)",
      "System.Net.Sockets.Socket.Receive(Byte[], Int32, Int32, System.Net.Sockets.SocketFlags, System.Net.Sockets.SocketError ByRef)",
      "JetBrains.Rd.Impl.SocketWire+Base.ReceiveFromSocket(Byte[], Int32, Int32)",
      "JetBrains.Rd.Impl.BufferWindow.Read(JetBrains.Rd.Impl.BufferWindow ByRef, Receiver, Int32)",
      "JetBrains.Rd.Impl.SocketWire+Base.ReceiveFromPkgBuffer(Byte[], Int32, Int32)",
      "JetBrains.Rd.Impl.SocketWire+Base.ReadMsg()",
      "JetBrains.Rd.Impl.SocketWire+Base.ReceiverProc(System.Net.Sockets.Socket)",
      "JetBrains.Rd.Impl.SocketWire+Base+<>c__DisplayClass19_0.<.ctor>b__1(System.Net.Sockets.Socket)",
      "JetBrains.Collections.Viewable.SignalBase`1[[System.__Canon, System.Private.CoreLib]].Fire(System.__Canon)",
      "JetBrains.Collections.Viewable.ViewableProperty`1[[System.__Canon, System.Private.CoreLib]].set_Value(System.__Canon)",
      "JetBrains.Rd.Impl.SocketWire+Client+<>c__DisplayClass1_0.<.ctor>b__0()",
      "JetBrains.Collections.BlockingPriorityQueue`1[[JetBrains.Application.Threading.Tasks.SingleThreadExecutor+OrderedTask, JetBrains.Platform.Shell]].ExtractOrBlock()",
      "JetBrains.Application.Threading.Tasks.SingleThreadExecutor.ThreadProc()",
      "JetBrains.Application.Threading.Tasks.SingleThreadExecutor.StartProc()",
      "System.Threading.ExecutionContext.RunInternal(System.Threading.ExecutionContext, System.Threading.ContextCallback, System.Object)",
      "JetBrains.Collections.BlockingPriorityQueue`1[[System.__Canon, System.Private.CoreLib]].ExtractOrBlock()",
      "JetBrains.Collections.Viewable.SingleThreadScheduler.ExecuteOneAction(Boolean)",
      "JetBrains.Collections.Viewable.SingleThreadScheduler.Run()",
      "JetBrains.Collections.Viewable.SingleThreadScheduler+<>c__DisplayClass15_0.<RunOnSeparateThread>b__0()",
      "JetBrains.Rd.Impl.BufferWindow.Read(JetBrains.Rd.Impl.BufferWindow ByRef, Receiver)",
      "JetBrains.Rd.Impl.SocketWire+Server+<>c__DisplayClass4_0.<StartServerSocket>b__1()",
      "JetBrains.Diagnostics.LogEx.Catch(JetBrains.Diagnostics.ILog, System.Action)",
      "JetBrains.Rd.Impl.SocketWire+Server+<>c__DisplayClass4_0.<StartServerSocket>b__0()",
      "System.Threading.WaitHandle.WaitAnyMultiple(System.ReadOnlySpan`1<Microsoft.Win32.SafeHandles.SafeWaitHandle>, Int32)",
      "System.Threading.PortableThreadPool+WaitThread.WaitThreadStart()",
      "[InlinedCallFrame] (Interop+Kernel32.<GetQueuedCompletionStatus>g____PInvoke|50_0)",
      "Interop+Kernel32.<ReadFile>g____PInvoke|178_0(IntPtr, Byte*, Int32, Int32*, System.Threading.NativeOverlapped*)",
      "Interop+Kernel32.ReadFile(System.Runtime.InteropServices.SafeHandle, Byte*, Int32, Int32 ByRef, System.Threading.NativeOverlapped*)",
      "System.IO.RandomAccess.ReadAtOffset(Microsoft.Win32.SafeHandles.SafeFileHandle, System.Span`1<Byte>, Int64)",
      "Microsoft.Win32.SafeHandles.SafeFileHandle+ThreadPoolValueTaskSource.ExecuteInternal()",
      "Microsoft.Win32.SafeHandles.SafeFileHandle+ThreadPoolValueTaskSource.System.Threading.IThreadPoolWorkItem.Execute()",
      "System.Threading.ThreadPoolWorkQueue.Dispatch()",
      "JetBrains.Util.Concurrency.WinDispatcherImpl.InternalWaitForMessages(UInt32)",
      "System.Net.Sockets.SocketPal.Receive(System.Net.Sockets.SafeSocketHandle, System.Span`1<Byte>, System.Net.Sockets.SocketFlags, Int32 ByRef)",
      "System.Net.Sockets.Socket.Receive(Byte[], Int32, Int32, System.Net.Sockets.SocketFlags)",
      "System.Threading.ManualResetEventSlim.Wait(Int32, System.Threading.CancellationToken)",
      "JetBrains.Common.Util.Tasks.Impl.PerThreadTaskSchedulerInternal+Worker.DoWork()",
      "System.Threading.WaitHandle.WaitOne(Int32)",
      "[InlinedCallFrame] (Interop+Winsock.<recv>g____PInvoke|13_0)",
      "System.Threading.Monitor.Wait(System.Object)",
      "System.Threading.Monitor.Wait(System.Object, Int32)",
      "[InlinedCallFrame] (Interop+Kernel32.<ReadFile>g____PInvoke|199_0)",
      "System.IO.RandomAccess+<>c.<ReadAtOffsetAsync>b__19_0(System.ValueTuple`4<Microsoft.Win32.SafeHandles.SafeFileHandle,System.Memory`1<Byte>,Int64,System.IO.Strategies.OSFileStreamStrategy>)",
      "System.Threading.AsyncOverSyncWithIoCancellation+<InvokeAsync>d__8`2[[System.ValueTuple`4[[System.__Canon, System.Private.CoreLib],[System.Memory`1[[System.Byte, System.Private.CoreLib]], System.Private.CoreLib],[System.Int64, System.Private.CoreLib],[System.__Canon, System.Private.CoreLib]], System.Private.CoreLib],[System.Int32, System.Private.CoreLib]].MoveNext()",
      "[InlinedCallFrame] (Interop+Kernel32.<GetQueuedCompletionStatus>g____PInvoke|51_0)",
      "[HelperMethodFrame] (System.Threading.Thread.SleepInternal)",
      "System.Threading.Thread.Sleep(Int32)",
      "JetBrains.Diagnostics.ProcessWatchdog+<>c__DisplayClass8_0.<StartWatchdogForPid>b__0()",
      "System.Threading.Thread.StartCallback()",
      "[InlinedCallFrame] (System.Threading.LowLevelLifoSemaphore.<WaitNative>g____PInvoke|3_0)",
      "System.Threading.LowLevelLifoSemaphore.WaitNative(Microsoft.Win32.SafeHandles.SafeWaitHandle, Int32)",
      "JetBrains.Collections.BlockingPriorityQueue`1[[System.__Canon, System.Private.CoreLib]].TryExtract(System.__Canon ByRef, Int32)",
      "JetBrains.Util.Concurrency.SimpleQueueTransportForJetDispatcher.JetBrains.Threading.IPlatformSpecificJetDispatcherThreadUnderlyingTransport.PumpMessagesOnce(System.TimeSpan)",
      "[InlinedCallFrame] (Interop+Sys.<ReceiveMessage>g____PInvoke|61_0)",
      "Interop+Sys.ReceiveMessage(System.Runtime.InteropServices.SafeHandle, MessageHeader*, System.Net.Sockets.SocketFlags, Int64*)",
      "System.Net.Sockets.SocketPal.SysReceive(System.Net.Sockets.SafeSocketHandle, System.Net.Sockets.SocketFlags, System.Span`1<Byte>, System.Span`1<Byte>, Int32 ByRef, System.Net.Sockets.SocketFlags ByRef, Error ByRef)",
      "System.Net.Sockets.SocketPal.TryCompleteReceiveFrom(System.Net.Sockets.SafeSocketHandle, System.Span`1<Byte>, System.Collections.Generic.IList`1<System.ArraySegment`1<Byte>>, System.Net.Sockets.SocketFlags, System.Span`1<Byte>, Int32 ByRef, Int32 ByRef, System.Net.Sockets.SocketFlags ByRef, System.Net.Sockets.SocketError ByRef)",
      "System.Net.Sockets.SocketAsyncContext.ReceiveFrom(System.Memory`1<Byte>, System.Net.Sockets.SocketFlags ByRef, System.Memory`1<Byte>, Int32 ByRef, Int32, Int32 ByRef)",
      "System.Net.Sockets.SocketPal.Receive(System.Net.Sockets.SafeSocketHandle, Byte[], Int32, Int32, System.Net.Sockets.SocketFlags, Int32 ByRef)",
      "Interop+Sys.WaitForSocketEvents(IntPtr, SocketEvent*, Int32*)",
      "System.Net.Sockets.SocketAsyncEngine.EventLoop()",
      "System.Threading.Thread+StartHelper.Callback(System.Object)",
      "[InlinedCallFrame] (System.Threading.Thread.YieldInternal)",
      "System.Threading.LowLevelLifoSemaphore.<WaitNative>g____PInvoke|3_0(IntPtr, Int32)",
      "[InlinedCallFrame] (System.Threading.Thread.UninterruptibleSleep0)",
      "Interop+Sys.<ReceiveMessage>g____PInvoke|60_0(IntPtr, MessageHeader*, System.Net.Sockets.SocketFlags, Int64*)",
      "System.Net.Sockets.SocketPal.SysReceive(System.Net.Sockets.SafeSocketHandle, System.Net.Sockets.SocketFlags, System.Span`1<Byte>, Byte[], Int32 ByRef, System.Net.Sockets.SocketFlags ByRef, Error ByRef)",
      "System.Net.Sockets.SocketPal.TryCompleteReceiveFrom(System.Net.Sockets.SafeSocketHandle, System.Span`1<Byte>, System.Collections.Generic.IList`1<System.ArraySegment`1<Byte>>, System.Net.Sockets.SocketFlags, Byte[], Int32 ByRef, Int32 ByRef, System.Net.Sockets.SocketFlags ByRef, System.Net.Sockets.SocketError ByRef)",
      "System.Net.Sockets.SocketAsyncContext.ReceiveFrom(System.Memory`1<Byte>, System.Net.Sockets.SocketFlags ByRef, Byte[], Int32 ByRef, Int32, Int32 ByRef)",
      "System.Threading.ManualResetEventSlim.Wait(Int32)",
      "[HelperMethodFrame]",
      "JetBrains.Util.Concurrency.Threading.UnlimitedThreadPool.ThreadProc()",
      "ILStubClass.IL_STUB_PInvoke(UInt32, Void**, UInt32, UInt32, UInt32)",
      "JetBrains.Util.Concurrency.Dispatcher.WindowsMessageQueueTransportForJetDispatcher.JetBrains.Threading.IPlatformSpecificJetDispatcherThreadUnderlyingTransport.PumpMessagesOnce(System.TimeSpan)",
      "JetBrains.Threading.RunsAndSleeps.RunOrSleep(System.Func`1<Boolean>, JetBrains.DataFlow.IProperty`1<Boolean>, System.TimeSpan, JetBrains.Threading.OnWaitTimeout, RunOrSleepFlags)",
      "JetBrains.Threading.JetDispatcher+<>c__DisplayClass32_1.<CreateDispatcherThread>b__1()",
      "[InlinedCallFrame] (Interop+Kernel32.Sleep)",
      "[InlinedCallFrame] (JetBrains.Interop.WinApi.User32Dll.DispatchMessageW)",
      "ILStubClass.IL_STUB_PInvoke(JetBrains.Interop.WinApi.MSG*)",
      "JetBrains.Util.Concurrency.Dispatcher.WindowsMessageQueueTransportForJetDispatcher.InternalPumpMessagesOnce()",
      "System.Threading.WaitHandle.WaitOneNoCheck(Int32, Boolean, System.Object, WaitHandleWaitSourceMap)",
      "[GCFrame]",
      "DomainBoundILStubClass.IL_STUB_PInvoke(UInt32, Void**, UInt32, UInt32, UInt32)",
      "System.Threading.ExecutionContext.RunInternal(System.Threading.ExecutionContext, System.Threading.ContextCallback, System.Object, Boolean)",
      "System.Threading.ExecutionContext.Run(System.Threading.ExecutionContext, System.Threading.ContextCallback, System.Object, Boolean)",
      "System.Threading.ExecutionContext.Run(System.Threading.ExecutionContext, System.Threading.ContextCallback, System.Object)",
      "System.Threading.ThreadHelper.ThreadStart()",
      "[HelperMethodFrame_1OBJ] (System.Threading.SynchronizationContext.WaitHelper)",
      "System.Net.TimerThread.ThreadProc()",
      "System.Threading.WaitHandle.WaitAny(System.Threading.WaitHandle[], Int32, Boolean)",
      "[HelperMethodFrame_1OBJ] (System.Threading.WaitHandle.WaitMultiple)",
      "JetBrains.Collections.Viewable.SingleThreadScheduler.Run()",
      "[InlinedCallFrame] (MS.Win32.UnsafeNativeMethods.IntGetMessageW)",
      "Microsoft.VisualStudio.PlatformUI.Diagnostics.ThreadPoolWatcher.WatcherThread()",
      "System.Threading.Thread.Sleep(System.TimeSpan)",
      "[HelperMethodFrame_1OBJ] (System.Threading.WaitHandle.WaitOneNative)",
      "System.Threading.WaitHandle.InternalWaitOne(System.Runtime.InteropServices.SafeHandle, Int64, Boolean, Boolean)",
      "System.Threading.WaitHandle.WaitOne(Int32, Boolean)",
      "JetBrains.Collections.BlockingPriorityQueue`1[[System.__Canon, mscorlib]].ExtractOrBlock()",
      "ILStubClass.IL_STUB_PInvoke(System.Runtime.CompilerServices.ObjectHandleOnStack, Int32)",
      "[InlinedCallFrame] (System.Threading.Monitor.<Wait>g____PInvoke|12_0)"
    };
  }
}
