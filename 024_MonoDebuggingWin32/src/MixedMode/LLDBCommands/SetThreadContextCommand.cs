/*
 * Applies a register context sent by LLDB to a thread. The context is built from the request by
 * CorContextProcessor, the IP, SP, FP and single-step flag are logged, and the context is written
 * to the thread. Execute returns true whenever SetThreadContext does not throw.
 */
using JetBrains.Diagnostics;

namespace Mono.Debugging.Win32.MixedMode.LLDBCommands
{
    public class SetThreadContextCommand : LLDBHelperCommandBase<DotnetDebuggerRequest.SetThreadContextType, bool>
    {
        private readonly CorDebuggerSession myCorDebuggerSession;

        public SetThreadContextCommand(CorDebuggerSession session)
        {
            myCorDebuggerSession = session;
        }

        public override bool Execute(DotnetDebuggerRequest.SetThreadContextType arg)
        {
            var context = arg.GetContext(myCorDebuggerSession.CorContextProcessor);
            var threadId = arg.ThreadId;
            myCorDebuggerSession.Logger.Trace(
                $"Set thread({arg.ThreadId}) context command ip: 0x{context.GetIp():X}, sp: 0x{context.GetSp():X}, fp: 0x{context.GetFp():X}, single step: {context.GetSingleStep()}");
            myCorDebuggerSession.CorContextProcessor.SetThreadContext(context, (uint) threadId,
                myCorDebuggerSession.CorProcess);
            return true;
        }
    }
}
