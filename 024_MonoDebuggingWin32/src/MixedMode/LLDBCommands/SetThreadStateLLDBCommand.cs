/*
 * Collects LLDB's lists of threads to resume and suspend, and later applies them when the event
 * loop asks. Execute only records the lists and sets a received flag. NeedsHandling and
 * IsNotActive let the caller decide when to call Handle. Handle freezes every managed thread not
 * in the resume list, hands the resume list to the native threads state holder, and always resets
 * the collected state afterwards.
 */
using System.Collections.Generic;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.UI.Interop;
using JetBrains.Util;

namespace Mono.Debugging.Win32.MixedMode.LLDBCommands
{
    public class SetThreadStateLLDBCommand : LLDBHelperCommandBase<DotnetDebuggerRequest.SetThreadState, bool>
    {
        private readonly CorDebuggerSession myCorDebuggerSession;
        private readonly ILogger myLogger;
        private readonly NativeThreadsStateHolder myNativeThreadsStateHolder;
        private readonly List<ulong> myThreadsToResume;

        private readonly List<ulong> myThreadsToSuspend;

        private bool myIsReceived;

        public SetThreadStateLLDBCommand(
            CorDebuggerSession session,
            ILogger logger,
            NativeThreadsStateHolder nativeThreadsStateHolder)
        {
            myCorDebuggerSession = session;
            myLogger = logger;
            myNativeThreadsStateHolder = nativeThreadsStateHolder;
            myThreadsToResume = new List<ulong>();
            myThreadsToSuspend = new List<ulong>();
        }

        public override bool Execute(DotnetDebuggerRequest.SetThreadState arg)
        {
            // The lists are appended to, not replaced, so several requests that arrive before
            // Handle are merged.
            myThreadsToResume.AddRange(arg.ThreadsToResume);
            myThreadsToSuspend.AddRange(arg.ThreadsToSuspend);
            myIsReceived = true;
            return true;
        }

        public void Reset()
        {
            myThreadsToResume.Clear();
            myThreadsToSuspend.Clear();
            myIsReceived = false;
        }

        /// <summary>
        /// A received request with an empty resume list needs no handling. In that case the caller
        /// must still call Reset to clear the flag.
        /// </summary>
        public bool NeedsHandling() => myIsReceived && myThreadsToResume.IsNotEmpty();

        public bool IsNotActive() => !myIsReceived;

        /// <summary>
        /// Reset runs in finally, so the lists and the flag are cleared even if freezing or
        /// suspending throws.
        /// </summary>
        public void Handle()
        {
            try
            {
                HandleInternal();
            }
            finally
            {
                Reset();
            }
        }

        private bool HandleInternal()
        {
            if (myThreadsToResume.IsEmpty())
            {
                myLogger.Info("Don't resume, since no threads are requested to be resumed");
                return false;
            }

            if (myCorDebuggerSession.IsManagedRuntimeLoaded)
            {
                // Every managed thread is frozen unless its id is in the resume list. For example,
                // with resume {5} and managed threads 5 and 7, thread 7 is frozen and thread 5 is
                // thawed.
                foreach (var thread in myCorDebuggerSession.ThreadsManager.Threads)
                {
                    thread.SetFrozen(!myThreadsToResume.Contains((ulong) thread.Id));
                }
            }

            myNativeThreadsStateHolder.SuspendThreads(myThreadsToResume);
            return true;
        }

        public override bool RequiresMainThread => false;
    }
}
