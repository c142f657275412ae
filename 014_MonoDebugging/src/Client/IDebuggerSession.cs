using System;
using JetBrains.Annotations;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Events;
using TypeSystem;

namespace Mono.Debugging.Client
{
  /// <summary>A debugging session of one debuggee process.</summary>
  public interface IDebuggerSession
  {
    [NotNull] IEvaluationOptions EvaluationOptions { get; }

    [NotNull] DebuggerSessionOptions Options { get; }

    [NotNull] ITypeUniverse TypeUniverse { get; }

    /// <summary>The debuggee's app domains and what is loaded into them.</summary>
    [NotNull] IAppDomainsManager AppDomainsManager { get; }

    /// <summary>Whether custom notifications of the debuggee are handled while evaluating.</summary>
    void SetEnableCustomNotification(bool enabled);

    event EventHandler<ModuleLoadedEventArgs> ModuleLoaded;

    event EventHandler<ModuleLoadedEventArgs> ModuleUnloaded;

    /// <summary>Whether native code is debugged together with managed code.</summary>
    bool IsMixedMode { get; }
  }
}
