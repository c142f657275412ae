/*
 * Adapts the CoreCLR debugger session for UWP apps by keeping the inherited behaviour and
 * replacing only the launch step, so that starting a program through this session always fails.
 */
using Debugger.Common;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Win32.CorDebugThreadTools;
using Mono.Debugging.Win32.RazorPathResolution;
using System;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace Mono.Debugging.Win32 {
    /// <summary>
    /// The attribute ties this session class to UWPCoreClrDebuggerType.
    /// </summary>
    [DebuggerSessionComponent(typeof(UWPCoreClrDebuggerType))]
    public class UWPCoreClrDebuggerSession : CoreClrDebuggerSession {
        /// <summary>
        /// The constructor has an empty body and adds no state, so all setup happens in the
        /// CoreClrDebuggerSession constructor.
        /// </summary>
        public UWPCoreClrDebuggerSession(Lifetime lifetime,
                                         [NotNull] ILogger logger,
                                         ITypeDebugInfoProvider typeDebugInfoProvider,
                                         IExpressionRangeProvider expressionRangeProvider,
                                         ISourceHashCheckerProvider hashCheckerProvider,
                                         IRazorFilePathResolverManager razorPathResolverManager,
                                         IStackWalkerFactory stackWalkerFactory)
            : base(lifetime,
                   logger,
                   expressionRangeProvider,
                   hashCheckerProvider,
                   razorPathResolverManager,
                   stackWalkerFactory)
        { }

        /// <summary>
        /// The start info is ignored, and every run request ends in a NotSupportedException instead
        /// of starting a process.
        /// </summary>
        protected override void OnRun(DebuggerStartInfo startInfo) {
            throw new NotSupportedException("UWP apps are launched by Windows, debugger can't do it by itself");
        }
    }
}
