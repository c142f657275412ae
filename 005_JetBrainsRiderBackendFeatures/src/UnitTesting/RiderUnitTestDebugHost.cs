/*
 * Lets the test runner debug a test process by having the protocol frontend launch it under the
 * debugger, then surfaces that process's pid, stdout and termination as a prepared process.
 * Mapping components are indexed by the runtime descriptor types they declare through the generic
 * mapping interface. For each concrete descriptor type, a delegate calling the most specific
 * matching mapping (or the default mapping when none matches) is compiled once and cached.
 * CreateProcess returns a nested session object whose Start must run before Kill, Stop or a
 * termination can use the protocol model it creates. Attaching to a running process throws
 * NotSupportedException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.DataStructures;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  [ShellComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
  public class RiderUnitTestDebugHost : IUnitTestDebugHost, IRiderDebugSessionDescriptorMapper, IHideImplementation<DefaultUnitTestDebugHost>
  {
    private readonly IDefaultRiderDebugSessionDescriptorMapping myDefaultMapping;
    /// <summary>
    /// Registered descriptor types, ordered with ByTypeHierarchy, which ranks a base type after the
    /// types derived from it, so that GetBestRegisteredDescriptorType's first match is the most
    /// specific one; sorted once on first use.
    /// </summary>
    private readonly Lazy<List<Type>> myKnownMappings;

    /// <summary>
    /// Keyed by each type T for which a mapping implements
    /// IRiderDebugSessionDescriptorMapping&lt;T&gt;; one mapping may appear under several keys.
    /// </summary>
    private readonly Dictionary<Type, IRiderDebugSessionDescriptorMappingMarker>
      myMappings;

    /// <summary>
    /// Compiled factories per concrete runtime descriptor type; GetOrAdd may run BuildFactory more
    /// than once under a race, but only one result is stored and reused.
    /// </summary>
    private readonly
      ConcurrentDictionary<Type, Func<IRuntimeDescriptor, ProcessStartInfo, IUnitTestRun, RdUnitTestDebuggerSessionBase
        >> myMappers =
        new ConcurrentDictionary<Type, Func<IRuntimeDescriptor, ProcessStartInfo, IUnitTestRun,
          RdUnitTestDebuggerSessionBase>>();

    public IProperty<bool> IsDebuggerAvailable { get; } = new Property<bool>("IsDebuggerAvailable", true);
    public IProperty<bool> IsDebuggerActive { get; } = new Property<bool>("IsDebuggerActive", false);

    public RiderUnitTestDebugHost(
      [NotNull] [ItemNotNull] IEnumerable<IRiderDebugSessionDescriptorMappingMarker> mappings,
      [NotNull] IDefaultRiderDebugSessionDescriptorMapping defaultMapping)
    {
      myDefaultMapping = defaultMapping;
      myMappings = GetRuntimeDescriptorTypes(mappings);
      myKnownMappings = Lazy.Of(() =>
        myMappings.Keys.TopoSort(
          (t1, t2) => ByTypeHierarchy(t1, t2)));
    }

    /// <summary>
    /// GetInterfaces(true) also yields inherited interfaces, so every closed mapping interface a
    /// component implements is registered; Dictionary.Add throws ArgumentException if two mappings
    /// claim the same T.
    /// </summary>
    private static Dictionary<Type, IRiderDebugSessionDescriptorMappingMarker> GetRuntimeDescriptorTypes(
      IEnumerable<IRiderDebugSessionDescriptorMappingMarker> mappings)
    {
      var result = new Dictionary<Type, IRiderDebugSessionDescriptorMappingMarker>();
      foreach (var mapping in mappings)
      {
        foreach (var descriptorType in mapping.GetType().GetInterfaces(true)
          .Where(t => t.IsGenericType &&
                      t.GetGenericTypeDefinition() == typeof(IRiderDebugSessionDescriptorMapping<>))
          .Select(y => y.GetGenericArguments().Single()))
        {
          result.Add(descriptorType, mapping);
        }
      }

      return result;
    }

    /// <summary>
    /// Ordering rule for the topological sort: 0 for the same type, 1 when t1 is a base of t2, -1
    /// when t2 is a base of t1, null for unrelated types, which leaves them unconstrained; e.g.
    /// (IRuntimeDescriptor, a class implementing it) gives 1.
    /// </summary>
    private static int? ByTypeHierarchy(Type t1, Type t2)
    {
      if (t1 == t2)
      {
        return 0;
      }

      if (t1.IsAssignableFrom(t2))
      {
        return 1;
      }

      if (t2.IsAssignableFrom(t1))
      {
        return -1;
      }

      return null;
    }

    /// <summary>
    /// Returns null when the descriptor type is assignable to no registered type, which sends
    /// BuildFactory to the default mapping.
    /// </summary>
    private Type? GetBestRegisteredDescriptorType(Type runtimeDescriptorType)
    {
      foreach (var knownMapping in myKnownMappings.Value)
      {
        if (knownMapping.IsAssignableFrom(runtimeDescriptorType))
        {
          return knownMapping;
        }
      }

      return null;
    }

    public RdUnitTestDebuggerSessionBase GetSessionDescriptor(IRuntimeDescriptor runtimeDescriptor,
      ProcessStartInfo startInfo, IUnitTestRun run)
    {
      return myMappers.GetOrAdd(runtimeDescriptor.GetType(), BuildFactory).Invoke(runtimeDescriptor, startInfo, run);
    }

    private Func<IRuntimeDescriptor, ProcessStartInfo, IUnitTestRun, RdUnitTestDebuggerSessionBase> BuildFactory(
      Type runtimeDescriptorType)
    {
      var bestRegisteredDescriptorType = GetBestRegisteredDescriptorType(runtimeDescriptorType);
      if (bestRegisteredDescriptorType == null)
      {
        // The fallback ignores the descriptor and passes only start info and run to the default
        // mapping.
        return (_, processStartInfo, run) =>
          myDefaultMapping.GetSessionDescriptor(processStartInfo, run);
      }

      var mapping = myMappings[bestRegisteredDescriptorType];
      // The interface is closed over the registered type that matched, which the mapping
      // implements, so a derived runtime descriptor type also binds.
      var mappingInterface = typeof(IRiderDebugSessionDescriptorMapping<>).MakeGenericType(bestRegisteredDescriptorType);
      var mapperMethod = mappingInterface.GetMethod(nameof(IRiderDebugSessionDescriptorMapping<IRuntimeDescriptor>.GetSessionDescriptor))
                         .NotNull("mappingInterface.GetMethod(nameof(IRiderDebugSessionDescriptorMapping<IRuntimeDescriptor>.GetSessionDescriptor))");
      // Builds (d, s, r) => mapping.GetSessionDescriptor((concrete type)d, s, r); the cast to the
      // concrete type fits the method's parameter because that type derives from the matched one,
      // and compiling avoids reflection on each call.
      var descriptor = Expression.Parameter(typeof(IRuntimeDescriptor));
      var startInfo = Expression.Parameter(typeof(ProcessStartInfo));
      var runParameter = Expression.Parameter(typeof(IUnitTestRun));
      return Expression.Lambda<Func<IRuntimeDescriptor, ProcessStartInfo, IUnitTestRun, RdUnitTestDebuggerSessionBase>>(
        Expression.Call(Expression.Constant(mapping), mapperMethod,
          Expression.Convert(descriptor, runtimeDescriptorType),
          startInfo, runParameter),
        descriptor, startInfo, runParameter).Compile();
    }

    public Task<ICreateProcessDebugSession> CreateProcess(IUnitTestRun run, ProcessStartInfo startInfo)
    {
      // Nothing is launched here; the launch happens in Start on the returned object.
      return Task.FromResult<ICreateProcessDebugSession>(new RiderCreateProcessDebugSession(this, run, startInfo));
    }

    private class RiderCreateProcessDebugSession : ICreateProcessDebugSession
    {
      [NotNull] private readonly IRiderDebugSessionDescriptorMapper myMapper;
      [NotNull] private readonly IUnitTestRun myRun;
      [NotNull] private readonly ProcessStartInfo myStartInfo;
      /// <summary>
      /// Completes with the pid reported over the protocol, or is cancelled through Start's token;
      /// ProcessId blocks on it.
      /// </summary>
      [NotNull] private readonly TaskCompletionSource<int> myPidTcs;
      /// <summary>
      /// Completes with 0 when the protocol reports termination; Stop and WaitForExit wait on it.
      /// </summary>
      [NotNull] private readonly TaskCompletionSource<int> myExitedTcs;
      /// <summary>
      /// Bounds every protocol subscription made in Start; terminated on termination or Dispose,
      /// which also removes the debug session entry.
      /// </summary>
      [NotNull] private readonly LifetimeDefinition myLtd;
      private readonly AsyncPipeStream myStdout;
      private readonly AsyncPipeStream myStderr;

      private RdUnitTestDebuggerSessionBase? myProtoModel;
      private AsyncStreamReader? myStdoutReader;

      public event ExitProcessHandler? Exited;
      public event LineReadHandler? OutputLineRead;
      public event LineReadHandler? ErrorLineRead;
      public IPreparedProcess Process => this;
      public int ProcessId => myPidTcs.Task.Result;
      public string ProcessName => myStartInfo.FileName;
      public string ProcessArgs => myStartInfo.Arguments;
      /// <summary>
      /// No exit code comes back over the protocol, so 0 is reported here and in Exited.
      /// </summary>
      public int ExitCode => 0;
      public bool IsRunning { get; private set; }

      public RiderCreateProcessDebugSession([NotNull] IRiderDebugSessionDescriptorMapper mapper,
        [NotNull] IUnitTestRun run, [NotNull] ProcessStartInfo startInfo)
      {
        myMapper = mapper.NotNull(nameof(mapper));
        myRun = run.NotNull(nameof(run));
        myStartInfo = startInfo.NotNull(nameof(startInfo));

        myPidTcs = new TaskCompletionSource<int>();
        myExitedTcs = new TaskCompletionSource<int>();

        // The pipes follow the run's lifetime, not myLtd.
        myStdout = new AsyncPipeStream(run.Lifetime);
        myStderr = new AsyncPipeStream(run.Lifetime);
        myLtd = Lifetime.Define();
      }

      public async Task Start(CancellationToken ct)
      {
        // A cancelled token makes the await at the end throw; the registration is released when
        // Start returns.
        using var _ = ct.Register(() => myPidTcs.TrySetCanceled());
        var sessionId = Guid.NewGuid();
        var protocolSolution = myRun.Launch.Solution.GetProtocolSolution();
        var unitTestHost = protocolSolution.GetRdUnitTestHost();
        var writer = new StreamWriter(myStdout) { AutoFlush = true };
        myProtoModel = myMapper.GetSessionDescriptor(myRun.RuntimeDescriptor, myStartInfo, myRun);
        // Only the first pid is taken; it marks the process as running and unblocks Start.
        myProtoModel.Pid.AdviseOnce(myLtd.Lifetime, pid =>
        {
          IsRunning = true;
          myPidTcs.TrySetResult(pid);
        });
        myProtoModel.Stdout.Advise(myLtd.Lifetime, data =>
        {
          if (data != null)
          {
            writer.Write(data);
          }
          else
          {
            // A null chunk marks end of output; finishing the pipe lets the line reader reach end
            // of stream.
            myStdout.Finish();
          }
        });
        myProtoModel.Terminated.Advise(myLtd.Lifetime, _ =>
        {
          // Waits for the reader to drain so every output line is raised before Exited.
          myStdoutReader!.WaitUntilEof();
          myStdoutReader.Close();
          IsRunning = false;
          Exited?.Invoke(this, 0);
          myExitedTcs.TrySetResult(0);
          myLtd.Terminate();
        });
        myStdoutReader = new AsyncStreamReader(myStdout, x => OutputLineRead?.Invoke(x), Console.OutputEncoding);
        myStdoutReader.BeginReadLine();

        // Protocol collections are changed on the protocol scheduler, hence InvokeOrQueue for the
        // removal.
        myLtd.Lifetime.OnTermination(() => InvokeOrQueue(
          () => unitTestHost.DebugSessions.Remove(sessionId)));

        // The model is added to DebugSessions only once a Sessions entry with the descriptor's
        // session id appears; returning true ends the AdviseUntil subscription after that first
        // match.
        InvokeOrQueue(() =>
        {
          unitTestHost.Sessions.AdviseUntil(myLtd.Lifetime, e =>
          {
            if (e.Key == myProtoModel.SessionStartDescriptor.SessionId)
            {
              InvokeOrQueue(() => unitTestHost.DebugSessions.Add(sessionId, myProtoModel));
              return true;
            }

            return false;
          });
        });

        // Start completes when the pid arrives, not when the process ends.
        await myPidTcs.Task;
      }

      private void InvokeOrQueue(Action action)
      {
        var protocolSolution = myRun.Launch.Solution.GetProtocolSolution();
        // Runs the action at once when already on the protocol scheduler, otherwise queues it;
        // GetProtoOrThrow throws if the solution has no protocol.
        protocolSolution.GetProtoOrThrow().Scheduler.InvokeOrQueue(action);
      }

      public Task Stop()
      {
        // Returns a task that completes only when the termination notification arrives, not when
        // the request is sent.
        Kill();
        return myExitedTcs.Task;
      }

      public bool WaitForExit(TimeSpan? timeout = null)
      {
        // A null timeout becomes Timeout.Infinite (-1) and waits forever; the int cast truncates,
        // e.g. 1.5 ms waits 1 ms; returns false on timeout.
        var timeoutMs = timeout?.TotalMilliseconds ?? Timeout.Infinite;
        return myExitedTcs.Task.Wait((int)timeoutMs);
      }

      public void Kill()
      {
        // Needs myProtoModel, which is set only by Start.
        InvokeOrQueue(() => { myProtoModel!.Terminate(false); });
      }

      public void Dispose()
      {
        myLtd.Terminate();
      }
    }

    public Task<IAttachProcessDebugSession> AttachToProcess(IUnitTestRun run, string remoteMachine,
      int processId)
    {
      throw new NotSupportedException();
    }
  }
}
