using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Win32.CorDebugThreadTools;
using Mono.Debugging.Win32.RazorPathResolution;

namespace Mono.Debugging.Win32
{
  /// <summary>A session of the debugger of a .NET (Core) runtime; the host starts or attaches to the debuggee.</summary>
  [DebuggerSessionComponent(typeof(CoreClrDebuggerType))]
  public class CoreClrDebuggerSession : CorDebuggerSession
  {
    public CoreClrDebuggerSession(Lifetime lifetime,
                                  [NotNull] ILogger logger,
                                  [NotNull] IExpressionRangeProvider expressionRangeProvider,
                                  [NotNull] ISourceHashCheckerProvider hashCheckerProvider,
                                  [NotNull] IRazorFilePathResolverManager razorPathResolverManager,
                                  [NotNull] IStackWalkerFactory stackWalkerFactory)
      : base(lifetime, logger, expressionRangeProvider, hashCheckerProvider, razorPathResolverManager, stackWalkerFactory)
    {
    }

    /// <summary>Starts the debuggee; the runtime's debugging library is what starts it, which this session cannot do by itself.</summary>
    protected virtual void OnRun([NotNull] DebuggerStartInfo startInfo) =>
      throw new System.NotSupportedException("Starting a process needs the runtime's debugging shim, which is not available");
  }
}
