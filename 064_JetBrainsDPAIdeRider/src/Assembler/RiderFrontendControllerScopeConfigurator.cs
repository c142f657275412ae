using System.Threading.Tasks;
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
      HandOn(lifetime, myProcessControlFlow, process);
    }

    /// <summary>The IDE's starts and attaches go to the backend, and its answers, readiness and monitoring sessions come back.</summary>
    private static void HandOn(Lifetime lifetime, DpaRiderModel ide, DpaExternalProcess process)
    {
      var backend = process.RiderModel;
      ide.ProcessStarting.SetAsync((requestLifetime, start) => Call(process, () => backend.ProcessStarting.Start(requestLifetime, start)));
      ide.ProcessAttach.SetAsync((requestLifetime, attach) => Call(process, () => backend.ProcessAttach.Start(requestLifetime, attach)));
      ide.ProcessEvent.Advise(lifetime, processEvent => process.Scheduler.Queue(() => backend.ProcessEvent.Fire(processEvent)));
      backend.DpaReady.Advise(lifetime, ready => ide.DpaReady.Value = ready);
      backend.MonitoringReady.Advise(lifetime, ready => ide.MonitoringReady.Value = ready);
      lifetime.OnTermination(() =>
      {
        ide.DpaReady.Value = false;
        ide.MonitoringReady.Value = false;
      });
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
