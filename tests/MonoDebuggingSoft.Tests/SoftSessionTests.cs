/*
 * Builds a soft debugger session whose components are injected from the client and soft
 * assemblies, and checks those components, thread and log events, type-load filtering and
 * per-module bookkeeping against the test debuggee. StartDebuggee runs the debuggee under mono
 * with an agent that connects out to a loopback listener, attaches the session to the resulting VM
 * and consumes its VMStart event. The tests here never register the session's event processing:
 * they read the VM's events themselves and hand each one to the matching session processor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac.AssembliesProviders;
using Mono.Debugging.Client;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Soft;
using Mono.Debugging.Soft.Exceptions;
using Mono.Debugging.Soft.HeapView;
using Mono.Debugging.Soft.RuntimeEvents;
using Mono.Debugging.Soft.TypeLoadHelp;
using Mono.Debugging.Soft.Utils;
using Xunit;

// The soft debugger's session over a real debuggee: Debian's Mono runs the test debuggee with its
// debugger agent, which connects to the test on a loopback port.
public sealed class SoftSessionTests : IDisposable
{
  /// <summary>
  /// One session per test class instance; Dispose disposes it whether or not a debuggee was
  /// started.
  /// </summary>
  private readonly SoftDebuggerSession mySession = new(new DebuggerSessionOptions(new EvaluationOptions()), new Assemblies());
  private Process myDebuggee;

  /// <summary>
  /// Names the assemblies whose components the session injects: the one declaring
  /// DebuggerSession&lt;&gt; and the soft debugger's own. SoftDebuggingTests uses it too.
  /// </summary>
  internal sealed class Assemblies : IInjectableAssembliesProvider
  {
    public ISet<Assembly> GetAssemblies() => new HashSet<Assembly> { typeof(DebuggerSession<>).Assembly, typeof(SoftDebuggerSession).Assembly };
  }

  /// <summary>
  /// Also called by MirrorsToLiteTests as a helper. The listener binds port 0 and listens for the
  /// agent's single connection before the process starts, so the agent has somewhere to connect.
  /// </summary>
  public VirtualMachine StartDebuggee()
  {
    var debuggee = Path.Combine(AppContext.BaseDirectory, "../../../Debuggee/bin/Debug/net472/SoftDebuggee.exe");
    var listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
    listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
    listener.Listen(1);
    var port = ((IPEndPoint)listener.LocalEndPoint!).Port;
    var startInfo = new ProcessStartInfo("mono", $"--debug --debugger-agent=transport=dt_socket,address=127.0.0.1:{port} {debuggee}") { UseShellExecute = false };
    myDebuggee = Process.Start(startInfo);
    var vm = VirtualMachineManager.LaunchInternal(myDebuggee, startInfo, listener);
    mySession.Attach(vm);
    // VMStart must be the first event set; it is consumed here, and callers resume the VM
    // themselves when they want the program to run.
    Assert.Equal(EventType.VMStart, vm.GetNextEventSet()[0].EventType);
    return vm;
  }

  public void Dispose()
  {
    // myDebuggee stays null in tests that never start the debuggee, and the property pattern skips
    // it then.
    if (myDebuggee is { HasExited: false })
      myDebuggee.Kill();
    mySession.Dispose();
  }

  [Fact]
  public void SessionCreatesTheSoftDebuggersComponents()
  {
    var processor = mySession.GetComponent<SoftThreadEventsProcessor>();
    Assert.Same(mySession, processor.Session);
    // A second request returns the same processor, so each component exists once per session.
    Assert.Same(processor, mySession.GetComponent<SoftThreadEventsProcessor>());
    Assert.Contains(mySession.GetComponent<IEnumerable<ISoftDebuggerUnhandledExceptionHandler>>(), x => x is ThreadAbortedExceptionHandler);
    Assert.False(mySession.GetComponent<SoftHeapView>().IsSupported);
  }

  [Fact]
  public void ThreadAndLogEventsOfTheDebuggeeReachTheSession()
  {
    var vm = StartDebuggee();
    vm.EnableEvents(EventType.ThreadStart, EventType.ThreadDeath, EventType.UserLog);
    var targetEvents = new List<TargetEventArgs>();
    var logs = new List<string>();
    mySession.TargetEvent += (_, e) => targetEvents.Add(e);
    mySession.TargetDebug += (level, category, message) => logs.Add($"{level} {category}: {message}");
    var threads = mySession.GetComponent<SoftThreadEventsProcessor>();
    var userLog = mySession.GetComponent<SoftUserLogEventsProcessor>();
    vm.Resume();
    // Each event goes to the processor for its kind, and the threads manager is pumped after it so
    // that queued thread changes are raised as TargetEvent before the next event; VM death or
    // disconnect ends the loop without pumping.
    for (var stop = false; !stop;)
    {
      var e = vm.GetNextEventSet()[0];
      switch (e)
      {
        case ThreadStartEvent start: threads.HandleThreadStartEvents(start); break;
        case ThreadDeathEvent death: threads.HandleThreadDeathEvents(death); break;
        case UserLogEvent log: userLog.HandleUserLogEvents(log); break;
        case VMDeathEvent or VMDisconnectEvent: stop = true; continue;
      }
      mySession.ThreadsManager.PumpThreads();
    }

    // TargetDebug receives level, category and message, matching the debuggee's Debugger.Log(2,
    // "worker", ...) call.
    Assert.Equal(new[] { "2 worker: hello from the worker" }, logs);
    var worker = targetEvents.Single(x => x.Type == TargetEventType.ThreadStarted && x.Thread!.Name == "worker").Thread;
    // The stopped event must carry the same thread as the started one.
    Assert.Contains(targetEvents, x => x.Type == TargetEventType.ThreadStopped && x.Thread == worker);
    Assert.True(myDebuggee.WaitForExit(10000));
    Assert.Equal(3, myDebuggee.ExitCode);
  }

  [Fact]
  public void TheRuntimeReportsTheLoadsOfTheTypesThatBreakEventsNameOnly()
  {
    var vm = StartDebuggee();
    var typeLoads = mySession.GetComponent<SoftDebuggerTypeLoadManager>();
    typeLoads.UpdateTypeLoadFilter(new MethodBreakpoint(mySession.Lifetime, "SoftDebuggee.Program", "Main"));
    typeLoads.UpdateTypeLoadFilter(new MethodBreakpoint(mySession.Lifetime, "System.Collections.Generic.List`1", "Add"));
    typeLoads.UpdateTypeLoadFilter(new Catchpoint(mySession.Lifetime, "System.InvalidOperationException", true));
    // The method breakpoints and the catchpoint feed the filter, but the List`1 method breakpoint
    // adds no name, so only two names are kept.
    Assert.Equal(new[] { "SoftDebuggee.Program", "System.InvalidOperationException" }, typeLoads.TypeNames);

    var loaded = new List<string>();
    vm.Resume();
    // Resumes after every event set and collects type loads until the VM dies or disconnects; only
    // Program's load is reported.
    for (EventSet events; (events = vm.GetNextEventSet())[0] is not (VMDeathEvent or VMDisconnectEvent); vm.Resume())
      loaded.AddRange(events.Events.OfType<TypeLoadEvent>().Select(x => x.Type.FullName));
    Assert.Equal(new[] { "SoftDebuggee.Program" }, loaded);
  }

  [Fact]
  public void AppDomainsKeepOneEntryPerModuleUntilItsAssemblyIsUnloaded()
  {
    var vm = StartDebuggee();
    var corlib = vm.RootDomain.Corlib;
    var manager = mySession.AppDomainsManager;

    // GetOrCreateModuleInfo returns the same entry for the same module mirror, and the manager
    // holds just this one.
    var module = manager.GetOrCreateModuleInfo(corlib.ManifestModule);
    Assert.Same(module, manager.GetOrCreateModuleInfo(corlib.ManifestModule));
    Assert.True(module.IsCorLib);
    Assert.Equal(corlib.ManifestModule.ModuleVersionId, module.Mvid);
    Assert.Same(module, manager.GetAllModules().Single());

    var list = corlib.GetType("System.Collections.Generic.List`1");
    // The list passed twice in one call still leaves a single type under its name.
    manager.ProcessTypes(new[] { list, list });
    Assert.Equal(new[] { list }, manager.GetTypesForName("System.Collections.Generic.List`1"));

    // Removing the assembly ends the module's lifetime and drops its entry; a second removal finds
    // nothing and returns false.
    Assert.True(manager.RemoveAssemblyInfo(corlib));
    Assert.False(module.Lifetime.IsAlive);
    Assert.Null(manager.TryGetModuleInfo(corlib.ManifestModule));
    Assert.False(manager.RemoveAssemblyInfo(corlib));
  }
}
