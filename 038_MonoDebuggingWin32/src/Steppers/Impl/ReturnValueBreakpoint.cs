/*
 * Holds, immutably, a function breakpoint together with its IL offset, function token and call
 * index, all fixed at construction.
 */
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.Steppers.Impl
{
    public class ReturnValueBreakpoint
    {
        public ICorDebugFunctionBreakpoint Breakpoint { get; }
        public uint IlOffset { get; }
        public uint FunctionToken { get; }
        public int CallIndex { get; }

        public ReturnValueBreakpoint(ICorDebugFunctionBreakpoint breakpoint, uint ilOffset, uint functionToken, int callIndex)
        {
            Breakpoint = breakpoint;
            IlOffset = ilOffset;
            FunctionToken = functionToken;
            CallIndex = callIndex;
        }
    }
}
