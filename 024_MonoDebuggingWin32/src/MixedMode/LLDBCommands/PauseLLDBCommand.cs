/*
 * Handles LLDB's pause request by putting the debuggee into a stopped state and reporting a
 * synthetic breakpoint exception stop to LLDB. Execute only queues the work to the session's main
 * thread and returns STATUS_SUCCESS at once, so the caller never sees whether pausing succeeded.
 * The queued work branches on whether the managed runtime is loaded. Each branch that sends a stop
 * event picks a thread for it, and duplicate stop events are explicitly allowed.
 */
using System.Linq;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.Interop.Windows.Declarations.Constants;
using JetBrains.Interop.WinApi.Declarations.Constants;
using JetBrains.UI.Interop;

namespace Mono.Debugging.Win32.MixedMode.LLDBCommands
{
    public class PauseLLDBCommand : LLDBHelperCommandBase<DotnetDebuggerRequest.Pause, long>
    {
        private readonly CorDebuggerSession myCorDebuggerSession;
        private readonly MixedModeEventsProcessingThread myEventsProcessingThread;
        private readonly MixedModeThreadsTracker myMixedModeThreadsTracker;

        public PauseLLDBCommand(
            CorDebuggerSession session,
            MixedModeEventsProcessingThread processingThread,
            MixedModeThreadsTracker threadsTracker)
        {
            myCorDebuggerSession = session;
            myEventsProcessingThread = processingThread;
            myMixedModeThreadsTracker = threadsTracker;
        }

        public override long Execute(DotnetDebuggerRequest.Pause arg)
        {
            // Session state is read and changed only inside this queued callback on the main
            // thread, not on the caller's thread.
            myCorDebuggerSession.QueuedTasks.QueueRuntimeEventToMainThread("PauseLLDBCommand", () =>
            {
                if (myCorDebuggerSession.IsManagedRuntimeLoaded)
                {
                    // A running managed session is stopped through the session's own Stop. If it
                    // is already stopped, a breakpoint stop event is sent to LLDB directly so that
                    // LLDB still sees the pause.
                    if (myCorDebuggerSession.IsRunning)
                        myCorDebuggerSession.Stop();
                    else
                    {
                        // The active thread is preferred, then the first known thread. If neither
                        // exists, Assertion.NotNull throws.
                        var activeThread =
                            myCorDebuggerSession.ThreadsManager.ActiveThread?.Thread.CorDebugThread ??
                            Assertion.NotNull(myCorDebuggerSession.ThreadsManager.Threads.FirstOrDefault(),
                                "At least one thread should exist when managed runtime loaded").Thread
                            .CorDebugThread;
                        var debugEventFromThread = CorMixedModeUtils.GetExceptionDebugEventFromThread(
                            myCorDebuggerSession,
                            activeThread, DebugExceptionCode.EXCEPTION_BREAKPOINT, true);
                        myEventsProcessingThread.AddSendStopEventToLLDB(debugEventFromThread, allowDuplicates: true);
                    }
                }
                else
                {
                    // Before the runtime loads only native threads exist: the process is stopped
                    // with timeout 0, and the event is attributed to the first native thread.
                    // First throws if the tracker has none.
                    if (myCorDebuggerSession.IsRunning)
                        myCorDebuggerSession.CorProcess.Stop(0);
                    var nativeThread = myMixedModeThreadsTracker.GetNativeThreads().First();
                    var debugEventFromThread = CorMixedModeUtils.GetExceptionDebugEventFromThread(myCorDebuggerSession,
                        (uint) nativeThread, DebugExceptionCode.EXCEPTION_BREAKPOINT, true);
                    myEventsProcessingThread.AddSendStopEventToLLDB(debugEventFromThread, allowDuplicates: true);
                }
            });
            return NtStatus.STATUS_SUCCESS;
        }

        /// <summary>
        /// Returns false because Execute does its own queueing onto the main thread.
        /// </summary>
        public override bool RequiresMainThread => false;
    }
}
