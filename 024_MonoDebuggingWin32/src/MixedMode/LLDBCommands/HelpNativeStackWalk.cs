/*
 * Answers an LLDB request during mixed-mode debugging: given a thread and the PC and SP of a
 * frame, it returns the PC, SP and FP of the next frame as the runtime's stack walker sees it. It
 * starts an ICorDebugStackWalk on the managed thread and steps until a frame's context matches the
 * requested registers. It then moves one frame further and reads that context. In every failure
 * case the result is the default value with all registers zero. The debuggee timestamp is
 * incremented after each request, whether it succeeds or fails.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Debugger.CorApi.SharpGenUtil;
using JetBrains.Diagnostics;
using JetBrains.Interop.WinApi;
using JetBrains.UI.Interop;
using JetBrains.Util;
using Mono.Debugging.Win32.ThreadContexts;

namespace Mono.Debugging.Win32.MixedMode.LLDBCommands
{
    public class HelpNativeStackWalk : LLDBHelperCommandBase<DotnetDebuggerRequest.GetNextFrameRegistersTypeArg,
        DotnetDebuggerRequest.GetNextFrameRegistersTypeResult>
    {
        private readonly CorDebuggerSession myCorDebuggerSession;
        private readonly ILogger myLogger;

        public HelpNativeStackWalk([NotNull] CorDebuggerSession session)
        {
            myCorDebuggerSession = session;
            myLogger = myCorDebuggerSession.Logger.GetSublogger(typeof(HelpNativeStackWalk).FullName);
        }

        public override DotnetDebuggerRequest.GetNextFrameRegistersTypeResult Execute(
            DotnetDebuggerRequest.GetNextFrameRegistersTypeArg context)
        {
            try
            {
                // The finally block runs even when the thread check outside ExecuteInternal's try
                // throws.
                return ExecuteInternal(context);
            }
            finally
            {
                myCorDebuggerSession.IncrementDebuggeeTimestamp();
            }
        }

        private DotnetDebuggerRequest.GetNextFrameRegistersTypeResult ExecuteInternal(
            DotnetDebuggerRequest.GetNextFrameRegistersTypeArg context)
        {
            // Threads the runtime does not know about cannot be walked by ICorDebug, so they get
            // the default zeroed result.
            if (ICorDebugProcessEx.IsNotRuntimeThread(myCorDebuggerSession.CorProcess, (int) context.ThreadId))
                return default;

            try
            {
                var thread = myCorDebuggerSession.ThreadsManager.GetThreadById((long) context.ThreadId);
                // Assertion.NotNull throws when the session has no thread with this id. The catch
                // below turns that into the default result.
                HResultsEx.AssertSucceeded(
                    Assertion.NotNull(thread, $"Thread(id={context.ThreadId}) doesn't belong to runtime threads").Thread
                        .CorDebugThread
                        .QIStrong<ICorDebugThread3>()
                        .CreateStackWalk(out var corStackWalk));

                ICorDebugFrame currentFrame = null;

                myLogger.Trace(
                    $"Help stack walk request: threadId: {context.ThreadId}, pc: {context.CurrentFramePC:X}");

                // This is a do-while, so the topmost frame's context is compared before the first
                // Next. The loop ends on a match or when Next stops returning S_OK at the end of
                // the stack.
                do
                {
                    var context64 =
                        myCorDebuggerSession.CorContextProcessor.GetThreadContext(corStackWalk,
                            ContextFlagsMask.CONTEXT_ALL);

                    // Both IP and SP must match. IP alone could match several recursive frames of
                    // the same function, but SP tells them apart.
                    if (context64.GetIp() == context.CurrentFramePC && context64.GetSp() == context.CurrentFrameSP)
                    {
                        myLogger.Trace("context64.Rip == context.CurrentFramePC && context64.Rsp == context.CurrentFrameSP");

                        HResultsEx.AssertSucceeded(corStackWalk.GetFrame(out currentFrame));
                        break;
                    }
                } while ((HResults) corStackWalk.Next() == HResults.S_OK);

                if (currentFrame == null)
                {
                    myLogger.Trace("currentFrame == null");
                    return default;
                }

                myLogger.Trace(
                    $"ThreadId: {context.ThreadId}, PC: 0x{context.CurrentFramePC:X}. Could find the stack frame");

                // This advances past the matched frame, so the context read below belongs to its
                // caller. That caller's registers are what LLDB asked for.
                HResultsEx.AssertSucceeded(corStackWalk.Next());

                var nextFrameContext =
                    myCorDebuggerSession.CorContextProcessor.GetThreadContext(corStackWalk,
                        ContextFlagsMask.CONTEXT_ALL);

                myLogger.Trace(
                    $"Context was successfully read. RIP: 0x{nextFrameContext.GetIp():X}, RSP: 0x{nextFrameContext.GetSp():X}, RBP: 0x{nextFrameContext.GetFp():X}");

                return new DotnetDebuggerRequest.GetNextFrameRegistersTypeResult()
                {
                    PC = nextFrameContext.GetIp(), SP = nextFrameContext.GetSp(), FP = nextFrameContext.GetFp()
                };
            }
            catch (Exception)
            {
                // Any failure during the walk is only logged, and the method falls through to the
                // default result.
                myLogger.Info("Exception while processing");
            }

            return default;
        }
    }
}
