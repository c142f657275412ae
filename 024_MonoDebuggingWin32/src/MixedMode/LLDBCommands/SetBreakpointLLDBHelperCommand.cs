/*
 * Sets or clears a native breakpoint at an address for LLDB through ICorDebugProcess2. Setting is
 * checked by reading back the patched byte. If setting fails during an active native evaluation
 * because the page is not writable, the command makes the page PAGE_EXECUTE_READWRITE, retries,
 * and records the old protection in a map. A later successful clear of that address restores the
 * recorded protection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.Interop.WinApi;
using JetBrains.Interop.WinApi.Declarations.Constants;
using JetBrains.Interop.WinApi.Declarations.Structures;
using JetBrains.UI.Interop;
using JetBrains.Util;

namespace Mono.Debugging.Win32.MixedMode.LLDBCommands
{
    public class SetBreakpointLLDBHelperCommand : LLDBHelperCommandBase<DotnetDebuggerRequest.SetBreakpoint, bool>
    {
        /// <summary>
        /// The HRESULT that SetUnmanagedBreakpoint returns when a patch already exists at the
        /// address. It is treated as success rather than an error.
        /// </summary>
        private const HResults NativePatchAlreadyAtAddress = (HResults) unchecked((int) 0x80131C07);

        private readonly CorDebuggerSession myCorDebuggerSession;
        private readonly ILogger myLogger;

        /// <summary>
        /// Maps each address whose page protection was loosened to set a breakpoint to the
        /// protection it had before, so that clearing the breakpoint can restore it.
        /// </summary>
        private readonly Dictionary<ulong, MemoryProtectionConstants> myBreakpointsForEval =
            new Dictionary<ulong, MemoryProtectionConstants>();

        public SetBreakpointLLDBHelperCommand([NotNull] CorDebuggerSession session, [NotNull] ILogger logger)
        {
            myCorDebuggerSession = session;
            myLogger = logger;
        }

        public override bool Execute(DotnetDebuggerRequest.SetBreakpoint arg)
        {
            var result = TrySetBreakpoint(arg, out var alreadySet);
            switch (result)
            {
                // This case matches only a successful clear of an address in the map. Remove takes
                // the saved protection out, and ChangeMemoryProtection applies it again.
                case true when !arg.Set && myBreakpointsForEval.Remove(arg.Address, out var prot):
                    ChangeMemoryProtection(arg.Address, prot);
                    return true;
                case true:
                    return true;
                default:
                {
                    // A breakpoint already present at the address counts as set.
                    if (alreadySet)
                        return true;

                    // The protection workaround applies only while a native evaluation is active
                    // and the query says the page is not writable. A null from the query, meaning
                    // it failed, skips it.
                    var isfailingFunctionOnValueTypeHack = CorMixedModeUtils.AsCor(myCorDebuggerSession.MixedModeHost)
                        .IsActiveNativeEvaluation;
                    if (isfailingFunctionOnValueTypeHack && MemoryProtectionRestrictsWriting(arg.Address) == true)
                        if (ChangeMemoryProtection(arg.Address, MemoryProtectionConstants.PAGE_EXECUTE_READWRITE) is
                            { } prevProtection)
                        {
                            // If the retry fails, the old protection is put back at once so the
                            // page is not left writable, and the address is not recorded.
                            if (!TrySetBreakpoint(arg, out _))
                            {
                                ChangeMemoryProtection(arg.Address, prevProtection);
                                return false;
                            }

                            myBreakpointsForEval.Add(arg.Address, prevProtection);
                            return true;
                        }

                    return false;
                }
            }
        }

        /// <summary>
        /// For a set, a 1-byte patch is requested. The one-element buffer receives the original
        /// byte, which is discarded here. Any HRESULT other than success or "already patched" fails
        /// the assertion. For a clear, the result is true only when ClearUnmanagedBreakpoint
        /// returns S_OK.
        /// </summary>
        private bool TrySetBreakpoint(DotnetDebuggerRequest.SetBreakpoint arg, out bool alreadySet)
        {
            alreadySet = false;
            var corDebugProcess = myCorDebuggerSession.CorProcess.QueryInterface<ICorDebugProcess2>();
            if (arg.Set)
            {
                var anyArr = new byte[1];
                var result = (HResults) corDebugProcess.SetUnmanagedBreakpoint(arg.Address, 1, anyArr, out _);
                if (result == NativePatchAlreadyAtAddress)
                {
                    alreadySet = true;
                    return false;
                }

                HResultHelpers.Assert(result, nameof(ICorDebugProcess2.SetUnmanagedBreakpoint));
                var readResult = ICorDebugProcessEx.ReadMemory(myCorDebuggerSession.CorProcess, arg.Address, 1);
                // 0xCC is the x86 int3 opcode. If any other byte reads back, the patch did not
                // land, so the breakpoint is cleared again and false is returned.
                if (readResult[0] == 0xcc)
                {
                    myLogger.Trace($"Breakpoint was successfully set at 0x{arg.Address:X}");
                    return true;
                }
                else
                {
                    HResultsEx.AssertSucceeded(corDebugProcess.ClearUnmanagedBreakpoint(arg.Address));

                    myLogger.Trace("Breakpoint was not set successfully");
                    return false;
                }
            }
            else
            {
                return (HResults) corDebugProcess.ClearUnmanagedBreakpoint(arg.Address) == HResults.S_OK;
            }
        }

        /// <summary>
        /// Returns null when VirtualQueryEx does not fill the whole MEMORY_BASIC_INFORMATION.
        /// Otherwise it returns true unless Protect equals one of the five writable constants
        /// exactly. For example, PAGE_EXECUTE_READ yields true and PAGE_READWRITE yields false. A
        /// writable value combined with extra flags is not equal to any of the five, so it also
        /// counts as restricting.
        /// </summary>
        private bool? MemoryProtectionRestrictsWriting(ulong address)
        {
            HResultsEx.AssertSucceeded(myCorDebuggerSession.CorProcess.GetHandle(out var handle));
            var information = new MEMORY_BASIC_INFORMATION();
            var memoryBasicInformationSize = Marshal.SizeOf(information);
            if (Kernel32Dll.VirtualQueryEx(handle, (IntPtr) (long) address, ref information,
                    memoryBasicInformationSize) !=
                memoryBasicInformationSize) return null;

            var memoryProtection = (MemoryProtectionConstants) information.Protect;
            return !(memoryProtection is MemoryProtectionConstants.PAGE_EXECUTE_READWRITE
                or MemoryProtectionConstants.PAGE_EXECUTE_WRITECOPY
                or MemoryProtectionConstants.PAGE_READWRITE or MemoryProtectionConstants.PAGE_WRITECOPY
                or MemoryProtectionConstants.PAGE_WRITECOMBINE);
        }

        /// <summary>
        /// VirtualProtectEx acts on the whole page that contains this single byte. The method
        /// returns the previous protection so the caller can restore it, or null if the call
        /// failed.
        /// </summary>
        private MemoryProtectionConstants? ChangeMemoryProtection(
            ulong address, MemoryProtectionConstants newProtect)
        {
            HResultsEx.AssertSucceeded(myCorDebuggerSession.CorProcess.GetHandle(out var handle));
            if (!Kernel32Dll.VirtualProtectEx(handle, (IntPtr) (long) address, new UIntPtr(1), (uint) newProtect,
                    out var oldProtect).ToBool())
                return null;

            return (MemoryProtectionConstants) oldProtect;
        }
    }
}
