using System.Collections.Concurrent;
using System.Threading.Tasks;
using DPA.Core.Processing;
using DPA.Core.DataCollector;
using JetBrains.Collections.Viewable;
using JetBrains.Common.ArmatureExtension;
using JetBrains.DPA.Ide.Core;
using JetBrains.DPA.Ide.Core.Assembler;
using JetBrains.DPA.Ide.Core.FrontendControllerScope;
using JetBrains.DPA.Ide.Rider.ControllerScope;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using FqnNavigator = JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.FqnNavigator;
using BeatyBit.Armature;

namespace JetBrains.DPA.Ide.Rider.Assembler
{
  /// <summary>
  /// The IDE's own services in the analysis' controller scope: its backend process, the collector's
  /// mode it chose, its models (the analysis', the AI assistant's), its notifications and the
  /// collector host's runner. The IDE's flow of processes goes to the backend process and what the
  /// backend answers comes back, and the trace categories the user turned on go to the backend.
  /// </summary>
  public class RiderFrontendControllerScopeConfigurator : IFrontendControllerScopeConfigurator
  {
    private readonly DpaRiderModel myProcessControlFlow;
    private readonly IReadonlyProperty<string[]> myEnabledTraceCategories;
    private readonly FqnNavigator myFqnNavigator;

    public RiderFrontendControllerScopeConfigurator(DpaRiderModel processControlFlow, IReadonlyProperty<string[]> enabledTraceCategories, FqnNavigator fqnNavigator)
    {
      myProcessControlFlow = processControlFlow;
      myEnabledTraceCategories = enabledTraceCategories;
      myFqnNavigator = fqnNavigator;
    }

    public void SetupControllerScope(FrontendControllerScope scope)
    {
      var builder = scope.Builder;
      var lifetime = scope.Lifetime;
      builder.Treat<DpaExternalProcess>().AsIs().AsSingleton(lifetime);
      builder.Treat<ICollectorControllerMode>().AsCreated<RiderCollectorControllerMode>().AsSingleton(lifetime);
      builder.Treat<DpaModel>().AsCreatedWith((ISolution solution) => solution.GetProtocolSolution().GetDpaModel()).AsSingleton(lifetime);
      builder.Treat<DpaMonitoringAiAssistantModel>().AsCreatedWith((ISolution solution) => solution.GetProtocolSolution().GetDpaMonitoringAiAssistantModel()).AsSingleton(lifetime);
      builder.Treat<INotificationsPublisher>().AsCreatedWith((ISolution solution) => solution.GetComponent<INotificationsPublisher>()).AsSingleton(lifetime);
      if (myFqnNavigator != null) builder.Treat<FqnNavigator>().AsInstance(myFqnNavigator);
      builder.Treat<IEtwHostInstaller>().AsCreated<RiderEtwHostInstaller>().AsSingleton(lifetime);
      builder.Treat<ControllerNotificationsService>().AsIs().AsSingleton(lifetime);
      builder.Treat<RiderCollectorHostRunner>().AsIs().AsSingleton(lifetime);
      builder.Build<ControllerNotificationsService>();
      builder.Build<RiderCollectorHostRunner>();

      var process = builder.Build<DpaExternalProcess>();
      myEnabledTraceCategories.Advise(lifetime, categories => process.Scheduler.Queue(() =>
      {
        process.DpaRoot.EnabledLogCategories.Value = categories;
        process.ProtocolSolution.EnabledTraceCategories.Value = categories;
      }));
      process.Scheduler.Queue(() => process.RiderModel.Monitoring.Value = new MonitoringProtocolModel());
      HandOn(lifetime, myProcessControlFlow, process, new Collecting(lifetime, builder.Build<ICollectorControllerProvider>()));
    }

    /// <summary>
    /// The IDE's starts and attaches go to the backend, and its answers, readiness and monitoring
    /// sessions come back. The collector collects each process whose session asks for it, from its
    /// start (or attach) to its end, into the session's streaming file.
    /// </summary>
    private static void HandOn(Lifetime lifetime, DpaRiderModel ide, DpaExternalProcess process, Collecting collecting)
    {
      var backend = process.RiderModel;
      ide.ProcessStarting.SetAsync(async (requestLifetime, start) =>
        collecting.Expect(await Call(process, () => backend.ProcessStarting.Start(requestLifetime, start))));
      ide.ProcessAttach.SetAsync(async (requestLifetime, attach) =>
        collecting.Start(collecting.Expect(await Call(process, () => backend.ProcessAttach.Start(requestLifetime, attach))), attach.Pid));
      ide.ProcessEvent.Advise(lifetime, processEvent =>
      {
        collecting.OnProcessEvent(processEvent);
        process.Scheduler.Queue(() => backend.ProcessEvent.Fire(processEvent));
      });
      backend.DpaReady.Advise(lifetime, ready => ide.DpaReady.Value = ready);
      backend.MonitoringReady.Advise(lifetime, ready => ide.MonitoringReady.Value = ready);
      lifetime.OnTermination(() =>
      {
        ide.DpaReady.Value = false;
        ide.MonitoringReady.Value = false;
      });
    }

    /// <summary>The collector's sessions of the processes the IDE started or attached to.</summary>
    private sealed class Collecting
    {
      private readonly Lifetime myLifetime;
      private readonly ICollectorControllerProvider myCollectors;
      private readonly ConcurrentDictionary<long, (RiderProcessResult Result, LifetimeDefinition Process, ViewableProperty<bool> Terminating)> mySessions = new();

      public Collecting(Lifetime lifetime, ICollectorControllerProvider collectors)
      {
        myLifetime = lifetime;
        myCollectors = collectors;
      }

      /// <summary>A session whose collector writes into a streaming file waits for its process.</summary>
      public RiderProcessResult Expect(RiderProcessResult result)
      {
        if (result.CollectFlags != 0 && result.StreamingFileOwnerPid != 0)
          mySessions[result.SessionId] = (result, Lifetime.Define(myLifetime), new ViewableProperty<bool>(false));
        return result;
      }

      public RiderProcessResult Start(RiderProcessResult result, int pid)
      {
        if (!mySessions.TryGetValue(result.SessionId, out var session)) return result;
        var controller = myCollectors.CollectorController.Value;
        controller?.CreateClrSessionAsync(session.Process.Lifetime, session.Terminating, new ViewableProperty<CollectorSessionStopReason>(),
          new CollectorParameters((CollectFlags)result.CollectFlags, result.RefreshInterval, null, null), pid,
          result.StreamingFileOwnerPid, result.StreamingFileHandle, null, false);
        return result;
      }

      /// <summary>The collector starts with its process and stops with it (waiting for its last events when it exits).</summary>
      public void OnProcessEvent(RiderProcessEvent processEvent)
      {
        if (!mySessions.TryGetValue(processEvent.SessionId, out var session)) return;
        switch (processEvent.Kind)
        {
          case RiderProcessEventKind.Started:
            Start(session.Result, processEvent.Value);
            break;
          case RiderProcessEventKind.WillTerminate:
            session.Terminating.Value = true;
            break;
          default:
            session.Terminating.Value = true;
            // The collector's session waits for the process's last events, away from the IDE's thread.
            if (mySessions.TryRemove(processEvent.SessionId, out _)) Task.Run(session.Process.Terminate);
            break;
        }
      }
    }

    private static Task<TRes> Call<TRes>(DpaExternalProcess process, System.Func<IRdTask<TRes>> start)
    {
      var source = new TaskCompletionSource<TRes>(TaskCreationOptions.RunContinuationsAsynchronously);
      process.Scheduler.Queue(() => start().AsTask().ContinueWith(task =>
      {
        if (task.IsFaulted) source.TrySetException(task.Exception!.InnerExceptions);
        else if (task.IsCanceled) source.TrySetCanceled();
        else source.TrySetResult(task.Result);
      }));
      return source.Task;
    }
  }
}
