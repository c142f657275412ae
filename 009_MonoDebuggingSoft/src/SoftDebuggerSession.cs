using System;
using Autofac;
using JetBrains.Annotations;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac.AssembliesProviders;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Soft.SoftDebuggerAppDomainsInfo;
using Mono.Debugging.Soft.Threads;
using TypeSystem;

namespace Mono.Debugging.Soft
{
  /// <summary>
  /// A session of the soft debugger over the virtual machine of one debuggee: its components
  /// (those marked [DebuggerSessionComponent] for <see cref="SoftDebuggerType"/> or for every
  /// debugger) are created by the session's container; what the debuggee reports reaches the
  /// IDE through the session's events.
  /// </summary>
  public class SoftDebuggerSession : DebuggerSession<Value>
  {
    public SoftDebuggerSession([NotNull] DebuggerSessionOptions options, [NotNull] IInjectableAssembliesProvider assembliesProvider,
      [CanBeNull] Action<ContainerBuilder> registerRuntimeParts = null)
      : base(options, typeof(SoftDebuggerType), assembliesProvider, registerRuntimeParts)
    {
    }

    /// <summary>The debuggee's virtual machine; null until the session is connected to it.</summary>
    [CanBeNull] public VirtualMachine VirtualMachine { get; private set; }

    /// <summary>Connects the session to the debuggee's virtual machine.</summary>
    public void Attach([NotNull] VirtualMachine virtualMachine) => VirtualMachine = virtualMachine;

    [NotNull]
    public VirtualMachine GetVirtualMachineOrThrow() =>
      VirtualMachine ?? throw new InvalidOperationException("The session is not connected to a virtual machine");

    public override ITypeUniverse TypeUniverse => GetComponent<ITypeUniverse>();

    public new SoftDebuggerAppDomainsManager AppDomainsManager => GetComponent<SoftDebuggerAppDomainsManager>();

    public SoftThreadsManager ThreadsManager => GetComponent<SoftThreadsManager>();

    /// <summary>Whether the debuggee has ended (the virtual machine died or disconnected).</summary>
    public bool HasExited { get; private set; }

    /// <summary>What the debugger has to say to the user (errors on stderr, the rest on stdout).</summary>
    public event Action<bool, string> DebuggerOutput;

    /// <summary>What the debuggee logs through the runtime's debugger log (level, category, message).</summary>
    public event Action<int, string, string> TargetDebug;

    public event EventHandler<TargetEventArgs> TargetEvent;

    public void OnDebuggerOutput(bool isStdErr, string text) => DebuggerOutput?.Invoke(isStdErr, text);

    public void OnTargetDebug(int level, string category, string message) => TargetDebug?.Invoke(level, category, message);

    public void OnTargetEvent([NotNull] TargetEventArgs args)
    {
      if (args.Type == TargetEventType.TargetExited)
        HasExited = true;
      TargetEvent?.Invoke(this, args);
    }

    /// <summary>Whether an exception of the debugger itself was handled; the others are told to the user.</summary>
    public virtual bool HandleException([NotNull] Exception exception) => exception is VMDisconnectedException && HasExited;
  }
}
