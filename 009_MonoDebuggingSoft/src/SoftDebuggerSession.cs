using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac.AssembliesProviders;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Soft.Breakpoints;
using Mono.Debugging.Soft.RuntimeEvents;
using Mono.Debugging.Soft.SoftDebuggerAppDomainsInfo;
using Mono.Debugging.Soft.Threads;
using Mono.Debugging.Soft.TypeLoadHelp;
using Mono.Debugging.Soft.Utils;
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

    /// <summary>
    /// Connects the session to the debuggee's virtual machine, which is to report what the
    /// session's event processors handle: app domains, assemblies, threads, user breaks and logs.
    /// </summary>
    public void Attach([NotNull] VirtualMachine virtualMachine)
    {
      VirtualMachine = virtualMachine;
      virtualMachine.EnableEvents(EventType.AppDomainCreate, EventType.AppDomainUnload, EventType.AssemblyLoad, EventType.AssemblyUnload,
        EventType.ThreadStart, EventType.ThreadDeath, EventType.UserBreak, EventType.UserLog);
    }

    /// <summary>What the host knows of the debuggee's modules (where their files are); by default, nothing.</summary>
    [NotNull] public IDebugDataProvider DebugDataProvider { get; set; } = new NoDebugData();

    private sealed class NoDebugData : IDebugDataProvider
    {
      public FileSystemPath TryGetModulePath(Guid mvid) => null;
    }

    [NotNull]
    public VirtualMachine GetVirtualMachineOrThrow() =>
      VirtualMachine ?? throw new InvalidOperationException("The session is not connected to a virtual machine");

    public override ITypeUniverse TypeUniverse => GetComponent<ITypeUniverse>();

    public new SoftDebuggerAppDomainsManager AppDomainsManager => GetComponent<SoftDebuggerAppDomainsManager>();

    public SoftThreadsManager ThreadsManager => GetComponent<SoftThreadsManager>();

    public SoftDebuggerBreakpointsManager BreakpointsManager => GetComponent<SoftDebuggerBreakpointsManager>();

    public SoftDebuggerTypeLoadManager TypeLoadManager => GetComponent<SoftDebuggerTypeLoadManager>();

    public SoftRuntimeEventsManager SoftRuntimeEventsManager => GetComponent<SoftRuntimeEventsManager>();

    /// <summary>Whether the debuggee runs (not stopped by the debugger).</summary>
    public bool IsRunning { get; set; }

    /// <summary>
    /// The names of the user's assemblies (just my code); null when every assembly is the user's.
    /// The loaded ones are the assembly filters that steps stay in.
    /// </summary>
    [CanBeNull] public List<AssemblyName> UserAssemblyNames { get; set; }

    [CanBeNull] public List<AssemblyMirror> AssemblyFilters { get; private set; }

    /// <summary>Whether the loaded assembly is the user's; it joins the assembly filters if so.</summary>
    public bool UpdateAssemblyFilters([NotNull] AssemblyMirror assembly)
    {
      if (UserAssemblyNames == null)
        return true;
      var name = assembly.GetName().FullName;
      if (UserAssemblyNames.All(x => x.FullName != name))
        return false;
      (AssemblyFilters ??= new List<AssemblyMirror>()).Add(assembly);
      return true;
    }

    /// <summary>Whether full (Windows) pdbs are read although the runtime doesn't support them; off unless set.</summary>
    public bool ExperimentalFullPdbSupport { get; set; }

    public bool IsExperimentalFullPdbSupportEnabled() => ExperimentalFullPdbSupport;

    private readonly List<BreakEvent> myBreakEventsForTypeLoadFilter = new();

    /// <summary>The break event widens the type-load filter when the debuggee runs next (it is stopped now).</summary>
    public void QueueBreakEventForTypeLoadFilter([NotNull] BreakEvent breakEvent)
    {
      lock (myBreakEventsForTypeLoadFilter)
        myBreakEventsForTypeLoadFilter.Add(breakEvent);
    }

    public void UpdateTypeLoadFilters([NotNull] IEnumerable<BreakEvent> breakEvents)
    {
      var builder = TypeLoadManager.CreateFilterBuilder();
      foreach (var breakEvent in breakEvents)
        builder.ProcessBreakEvent(breakEvent);
      TypeLoadManager.UpdateTypeLoadFilters(builder.Build());
    }

    /// <summary>Runs the debuggee on: the break events queued while it was stopped widen the type-load filter first.</summary>
    public void Continue()
    {
      List<BreakEvent> queued;
      lock (myBreakEventsForTypeLoadFilter)
      {
        queued = myBreakEventsForTypeLoadFilter.ToList();
        myBreakEventsForTypeLoadFilter.Clear();
      }
      if (queued.Count > 0)
        UpdateTypeLoadFilters(queued);
      IsRunning = true;
      ThreadsManager.CurrentThread = null;
      ThreadsManager.ContinueAllThreadsWithTimeStamp();
      SoftRuntimeEventsManager.DequeueEventsForFirstThread();
    }

    /// <summary>The debuggee's virtual machine has started.</summary>
    public void OnStarted()
    {
      IsRunning = true;
      OnTargetEvent(new TargetEventArgs(TargetEventType.TargetStarted));
    }

    public void RaiseModuleLoaded([NotNull] ModuleLoadedEventArgs args) => OnModuleLoaded(args);

    public void RaiseModuleUnloaded([NotNull] ModuleLoadedEventArgs args) => OnModuleUnloaded(args);

    /// <summary>What the debugger tells the user about the debuggee (such as symbols it could not read).</summary>
    public event EventHandler<NotificationEventArgs> TargetNotificationSent;

    public void RaiseTargetNotificationSent([NotNull] NotificationEventArgs args) => TargetNotificationSent?.Invoke(this, args);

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
      if (args.Type == TargetEventType.TargetStopped)
        IsRunning = false;
      TargetEvent?.Invoke(this, args);
    }

    /// <summary>Whether an exception of the debugger itself was handled; the others are told to the user.</summary>
    public virtual bool HandleException([NotNull] Exception exception) => exception is VMDisconnectedException && HasExited;
  }
}
