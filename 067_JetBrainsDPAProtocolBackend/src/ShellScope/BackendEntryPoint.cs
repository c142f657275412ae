/*
 * Connects backend DPA services to the protocol solution model. For each non-null solution it sets
 * the solution's collections to OptimizeNested and Async, then creates a controller scope on a new
 * sequential scheduler. Under that controller it opens a DPA solution scope while DpaEnabled is
 * true, and a monitoring scope while the start mode is not Manual. Each child scope installs
 * itself as the facade in the controller's builder and sets a ready flag on the model for as long
 * as it lives. It also keeps a shutdown task pending until the scope's lifetime ends. The
 * scheduler and the controller scope are shared by both child scopes.
 */
using System;
using System.Threading.Tasks;
using BeatyBit.Armature;
using DPA.Core;
using DPA.Core.Assembler;
using DPA.Core.SolutionComponents.DPA;
using DPA.Core.Util;
using DPA.Monitoring.Services;
using JetBrains;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Protocol.Backend.Assembler;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Protocol.Backend.ShellScope
{
  [UsedImplicitly]
  public class BackendEntryPoint
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<BackendEntryPoint>();

    public BackendEntryPoint(IDpaProtocolRoot root, 
                             IShellLocks shellLocks,
                             DpaBackendShellScope backendShellScope, 
                             DpaRiderModel dpaBackendModel, 
                             BeforeShutdownTasks beforeShutdownTasks, 
                             Lifetime lifetime)
    {
      // These subscriptions use Lifetime.Eternal, so they are never removed. They only log each
      // change of the two model properties.
      dpaBackendModel.DpaReady.Advise(Lifetime.Eternal, isReady => ourLogger.Verbose($"DpaReady {isReady}"));
      dpaBackendModel.Monitoring.Advise(Lifetime.Eternal, isReady => ourLogger.Verbose($"MonitoringReady {isReady}"));

      // The handler runs once for each non-null solution value. solutionLifetime ends when the
      // value is replaced or the outer lifetime ends, and that ends every scope created below it.
      root.DpaSolution.ViewNotNull(lifetime, (solutionLifetime, solution) =>
      {
        // All eight collections are switched before scope creation starts, so every scope sees
        // them already set.
        solution.Strings.OptimizeNested = true;
        solution.Strings.Async = true;
        solution.StackTraces.OptimizeNested = true;
        solution.StackTraces.Async = true;
        solution.StackFrames.OptimizeNested = true;
        solution.StackFrames.Async = true;
        solution.Methods.OptimizeNested = true;
        solution.Methods.Async = true;
        solution.MethodNameParts.OptimizeNested = true;
        solution.MethodNameParts.Async = true;
        solution.Modules.OptimizeNested = true;
        solution.Modules.Async = true;
        solution.SequencePoints.OptimizeNested = true;
        solution.SequencePoints.Async = true;
        solution.Documents.OptimizeNested = true;
        solution.Documents.Async = true;

        // A separate scheduler is made for each solution. The controller, DPA and monitoring
        // scopes of that solution share it.
        var scheduler = new SequentialScheduler("BackendSequentialScheduler", shellLocks.Tasks.Scheduler, false);
        // The call is fire-and-forget: the constructor and the view handler do not wait for the
        // scopes to be built.
        CreateScopesAsync(scheduler, solutionLifetime, solution).NoAwait();
      });

      async Task CreateScopesAsync(SequentialScheduler scheduler,
                                   Lifetime anyLifetime,
                                   DpaProtocolSolution dpaProtocolSolution)
      {
        global::DPA.Core.Assembler.ControllerScope? controllerScope = await scheduler.CreateScopeAsync(
          "ControllerScope",
          anyLifetime,
          ourLogger,
          scopeLifetime =>
          {
            var configurator = new BackendControllerScopeConfigurator(dpaProtocolSolution);
            return Task.FromResult(new global::DPA.Core.Assembler.ControllerScope(scopeLifetime, scheduler, configurator, backendShellScope.Builder));
          });

        // When no controller scope is produced, neither the DPA scope nor the monitoring scope is
        // set up for this solution.
        if (controllerScope is null)
          return;

        // View calls the handler with the current value and again on each change, ending the
        // previous dpaEnabledLifetime. Switching DpaEnabled from true to false therefore tears
        // down the DpaScope.
        dpaProtocolSolution.DpaEnabled.View(anyLifetime, (dpaEnabledLifetime, isDpaEnabled) =>
        {
          ourLogger.Verbose($"DpaEnabled {isDpaEnabled}");
          if (isDpaEnabled)
          {
            scheduler.CreateScopeAsync<Task<SolutionScope>>(
              "DpaScope",
              dpaEnabledLifetime,
              ourLogger,
              async dpaScopeLifetime =>
              {
                // The scope is not built until DatabasePath has a non-null value.
                var databasePath = await ReactiveEx.NextNotNullValueAsync(dpaProtocolSolution.DatabasePath, dpaScopeLifetime);

                var scope = new SolutionScope(
                  dpaScopeLifetime,
                  new MainThreadLifetime(dpaEnabledLifetime),
                  new BackendDpaScopeConfigurator(databasePath),
                  controllerScope.Builder);

                // The facade is registered only for dpaScopeLifetime, so it goes away together
                // with this scope.
                controllerScope.Builder.Build<DpaProcessorFacadeProvider>().SetFacade(dpaScopeLifetime, scope);

                dpaScopeLifetime.Bracket(
                  () => dpaBackendModel.DpaReady.Value = true,
                  () => dpaBackendModel.DpaReady.Value = false);

                // The task handed to the shutdown list completes only when dpaScopeLifetime
                // terminates. Anything awaiting that task waits for this scope's teardown.
                dpaScopeLifetime.Bracket(
                  () =>
                  {
                    var tcs = new TaskCompletionSource<object?>();
                    beforeShutdownTasks.AddTask("DpaScope", () => tcs.Task);
                    return tcs;
                  },
                  tcs => tcs.SetResult(null));

                // The async lambda wraps this in its own task, matching the Task<SolutionScope>
                // type argument above.
                return Task.FromResult(scope);
              }).NoAwait();
          }
        });

        // The flag is derived from StartMode. For example, Manual gives false and any other mode
        // gives true, so only non-manual modes start monitoring.
        var monitoringReady = new ViewableProperty<bool>(false);
        dpaProtocolSolution.StartMode.FlowInto(anyLifetime, monitoringReady, mode => mode != ProtocolMonitoringStartMode.Manual);

        // As with DpaEnabled, a change to false ends monitoringEnabledLifetime and the monitoring
        // scope built under it.
        monitoringReady.View(anyLifetime, (monitoringEnabledLifetime, isEnabled) =>
        {
          ourLogger.Verbose($"isMonitoringEnabled {isEnabled}");
          if (isEnabled)
          {
            scheduler.CreateScopeAsync<Task<BackendMonitoringScope>>(
              "MonitoringScope",
              monitoringEnabledLifetime,
              ourLogger,
              async monitoringScopeLifetime =>
              {
                // The scope waits here until the Monitoring model is non-null.
                var monitoringModel = await ReactiveEx.NextNotNullValueAsync(dpaBackendModel.Monitoring, monitoringEnabledLifetime);
                var scope = new BackendMonitoringScope(monitoringScopeLifetime, dpaProtocolSolution, monitoringModel, controllerScope.Builder);
                controllerScope.Builder.Build<MonitoringProcessorFacadeProvider>().SetFacade(monitoringScopeLifetime, scope);

                // MonitoringReady stays true only between the scope's creation and the end of its
                // lifetime.
                monitoringScopeLifetime.Bracket(
                  () => dpaBackendModel.MonitoringReady.Value = true,
                  () => dpaBackendModel.MonitoringReady.Value = false);

                monitoringScopeLifetime.Bracket(
                  () =>
                  {
                    var tcs = new TaskCompletionSource<object?>();
                    beforeShutdownTasks.AddTask("MonitoringScope", () => tcs.Task);
                    return tcs;
                  },
                  tcs => tcs.SetResult(null));

                return Task.FromResult(scope);
              }).NoAwait();
          }
        });
      }
    }
  }
}
