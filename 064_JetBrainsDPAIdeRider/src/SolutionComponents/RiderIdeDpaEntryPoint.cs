/*
 * Starts DPA and monitoring support for a Rider solution once the solution load reaches its late
 * stage. Two enabled flags are each built from a backend component's setting and the frontend's
 * integration level, and the DPA flag is pushed to the protocol model. While either flag is true,
 * a controller scope is created on a sequential scheduler after the model's collector mode fires,
 * and is then run. The DPA and monitoring scopes are created afterwards on the same scheduler,
 * each tied to its own flag and given the controller scope's builder, so neither can exist before
 * the controller scope.
 */
using DPA.Core;
using DPA.Core.Assembler;
using DPA.Core.SolutionComponents;
using DPA.Core.Util;
using DPA.Monitoring.Counters;
using JetBrains.Annotations;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.AvaloniaExternal.Backend;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DPA.Ide.Core.ApplicationComponents;
using JetBrains.DPA.Ide.Core.Assembler;
using JetBrains.DPA.Ide.Core.SolutionComponents;
using JetBrains.DPA.Ide.Core.Utlis;
using JetBrains.DPA.Ide.Rider.Assembler;
using JetBrains.DPA.Ide.Rider.Monitoring;
using JetBrains.DPA.Protocol.Core;
using JetBrains.DotTrace.Api.Viewer;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Base;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks.Listeners;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JetBrains.DPA.Ide.Rider.SolutionComponents
{
    /// <summary>
    /// The constructor only stores dependencies; all wiring waits for the load listener below, so
    /// nothing subscribes to the protocol model before the solution load reaches that stage.
    /// </summary>
    [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
    public class RiderIdeDpaEntryPoint : ISolutionLoadTasksAsLateAsPossibleListener2
    {
        /// <summary>
        /// Component lifetime that every subscription in the load listener uses, so all of them end
        /// when this lifetime terminates.
        /// </summary>
        private Lifetime myLifetime;
        private readonly IsIdeDpaEnabledComponent myIsEnabledComponent;
        private readonly IsIdeMonitoringEnabledComponent myIsMonitoringEnabledComponent;
        private readonly ContainerComponents myContainerComponents;
        private readonly SolutionScopeComponent mySolutionScopeComponent;
        private readonly IShellLocks myShellLocks;
        private readonly ISolution mySolution;
        private readonly SolutionModel mySolutionModel;
        private readonly global::JetBrains.Rider.Model.Loggers.LoggerModel myLoggerModel;
        private readonly ProductConfigurations myProductConfigurations;
        private static readonly ILogger ourLogger = Logger.GetLogger<RiderIdeDpaEntryPoint>();

        public RiderIdeDpaEntryPoint(
            Lifetime lifetime, 
            IsIdeDpaEnabledComponent isEnabledComponent,   
            IsIdeMonitoringEnabledComponent isMonitoringEnabledComponent,       
            ContainerComponents containerComponents,
            SolutionScopeComponent solutionScopeComponent,
            IShellLocks locks, 
            ISolution solution,
            SolutionModel solutionModel,
            global::JetBrains.Rider.Model.Loggers.LoggerModel loggerModel,
            ProductConfigurations productConfigurations
        )
        {
            myLifetime = lifetime;
            myIsEnabledComponent = isEnabledComponent;
            myIsMonitoringEnabledComponent = isMonitoringEnabledComponent;
            myContainerComponents = containerComponents;
            mySolutionScopeComponent = solutionScopeComponent;
            myShellLocks = locks;
            mySolution = solution;
            mySolutionModel = solutionModel;
            myLoggerModel = loggerModel;
            myProductConfigurations = productConfigurations;
        }
    
        /// <summary>
        /// Yields steps to the solution loader; the code after the first step does the whole setup.
        /// </summary>
        IEnumerable<SolutionLoadTasksListenerExecutionStep> ISolutionLoadTasksAsLateAsPossibleListener2.OnSolutionLoadAsLateAsPossible(OuterLifetime loadLifetime)
        {
            // Hands control back to the loader, which resumes this iterator in the step's mode,
            // named a guarded main-thread switch, before any model or property is touched.
            yield return SolutionLoadTasksListenerExecutionStep.YieldToMainThreadGuarded;
            
            // The container is kept only for its ProcessControlFlow, which is handed to the
            // controller scope configurator later on.
            var dpaRiderProcessControlFlowModelExtContainer =
                new DpaRiderProcessControlFlowModelExtContainer(mySolutionModel, new MainThreadLifetime(myLifetime));
            var dpaModel = mySolution.GetProtocolSolution().GetDpaModel();

            var integrationLevel = dpaModel.IntegrationLevel;
            // DPA needs integration level 10 or more and monitoring needs 5 or more; for example,
            // level 7 with both components enabled makes this false and the monitoring flag true.
            var isDpaEnabledProperty = myIsEnabledComponent.IsEnabled.Compose(myLifetime, integrationLevel, (e, il) => e && il >= 10);
            // Two-way link: the computed flag is pushed to the frontend, and the frontend's
            // SetEnabled requests go back to the component. The flag then changes through the
            // component, not directly.
            isDpaEnabledProperty.FlowInto(myLifetime, dpaModel.Enabled);
            dpaModel.SetEnabled.Advise(myLifetime,  myIsEnabledComponent.SetEnabled);
            
            // Start mode is mirrored both ways, so a change made on either side reaches the other.
            myIsMonitoringEnabledComponent.StartMode.FlowInto(myLifetime, dpaModel.MonitoringStartMode);
            dpaModel.MonitoringStartMode.Advise(myLifetime,  myIsMonitoringEnabledComponent.SetStartMode);
            
            var isMonitoringEnabledProperty = myIsMonitoringEnabledComponent.IsEnabled.Compose(myLifetime, integrationLevel, (e, il) => e && il >= 5);

            // Starts as an empty array so the configurator has a value before the logger model
            // reports anything; each later change is copied into a fresh array.
            var enabledTraceCategories = new ViewableProperty<string[]>(EmptyArray<string>.Instance);
            myLoggerModel.TraceCategories
                .Select(myLifetime, categories => categories.ToArray())
                .FlowInto(myLifetime, enabledTraceCategories);
            
            ourLogger.Verbose("Initializing RiderIdeDpaEntryPoint");
            
            // True while DPA or monitoring is enabled. Each switch to true gets a new
            // anyEnabledLifetime, and that lifetime ends when the value changes, which tears down
            // every scope made for it.
            isDpaEnabledProperty
                .Compose(myLifetime, isMonitoringEnabledProperty, static (d, m) => d || m)
                .View(myLifetime, (anyEnabledLifetime, isEnabled) =>
                {
                    ourLogger.Verbose($"Any.Enabled {dpaModel.Enabled}");
                    // Nothing to do when disabled, since the scopes from the previous enabled
                    // period already ended with its lifetime.
                    if (!isEnabled)
                    {
                        return;
                    }
                    
                    var solutionLifetime = mySolution.GetSolutionLifetimes().UntilSolutionCloseLifetime;
                    // Ends at whichever comes first: solution close or the combined flag leaving
                    // true.
                    var lifetime = solutionLifetime.Intersect(Lifetime.Define(anyEnabledLifetime, "DpaSolutionScope").Lifetime).With(lt =>
                        lt.Id = "DpaSolutionScope&UntilSolutionClose" 
                    );

                    // A new scheduler for each enabled period; the controller, DPA and monitoring
                    // scopes are all created through it.
                    var scheduler = new SequentialScheduler("RiderControllerSequentialScheduler", myShellLocks.Tasks.Scheduler);
                    // Fire-and-forget, so the View callback returns at once while scope creation
                    // continues asynchronously.
                    TaskEx.NoAwait(Async());
                    
                    async Task Async()
                    {
                        var controllerScope = await scheduler.CreateScopeAsync(
                            "ControllerScope", 
                            lifetime, 
                            ourLogger,
                            async scopeLifetime =>
                            {
                                // Scope creation waits here until the model's collector mode first
                                // fires, so the components below are not requested before then.
                                await AwaitCollectorMode(dpaModel, lifetime);
                                
                                var frontendControllerComponents = await mySolution.GetComponentAsync<FrontendControllerComponents>();
                                // These two components are fetched with TryGet, and whatever comes
                                // back is passed straight to the scope.
                                var dotTraceViewerApi = await mySolution.TryGetComponentAsync<IDotTraceViewerApi>();
                                var fqnNavigator = await mySolution.TryGetComponentAsync<JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.FqnNavigator>();

                                return new FrontendControllerScope(
                                    scopeLifetime,
                                    ExternalProcessKind.Rider,
                                    new MainThreadLifetime(lifetime),
                                    scheduler,
                                    mySolutionScopeComponent,
                                    frontendControllerComponents,
                                    new RiderFrontendControllerScopeConfigurator(dpaRiderProcessControlFlowModelExtContainer.ProcessControlFlow, enabledTraceCategories, fqnNavigator),
                                    dotTraceViewerApi,
                                    null,
                                    myProductConfigurations
                                );
                            }
                        );

                        // Without a controller scope, neither the DPA nor the monitoring scope is
                        // set up, because both need its builder.
                        if (controllerScope == null)
                        {
                            return;
                        }

                        // TryExecute runs the scope only if the lifetime is still alive after the
                        // yield; otherwise the scope is skipped and only logged.
                        await myShellLocks.Tasks.YieldToIfNeeded(lifetime);
                        
                        if (!lifetime.TryExecute(() =>
                            {
                                ourLogger.Verbose("Start Controller scope run");
                                controllerScope.Run();
                                ourLogger.Verbose("End Controller scope run");
                            }).Succeed)
                        {
                            ourLogger.Verbose("Controller scope is not run");
                        }

                        // Subscribed under the controller lifetime, so DPA scopes stop both when
                        // the DPA flag drops and when the whole enabled period ends.
                        isDpaEnabledProperty.View(lifetime, (dpaEnabledLifetime, isDpaEnabled) =>
                        {
                            if (!isDpaEnabled)
                            {
                                return;
                            }

                            TaskEx.NoAwait(Async());

                            async Task Async()
                            {
                                // The factory is synchronous here, so Task.FromResult only wraps
                                // the new SolutionScope to fit the async signature.
                                var dpaScope = await scheduler.CreateScopeAsync(
                                    "DpaScope",
                                    dpaEnabledLifetime,
                                    ourLogger,
                                    dpaScopeLifetime => Task.FromResult(
                                        new SolutionScope(
                                            dpaScopeLifetime,
                                            new MainThreadLifetime(dpaEnabledLifetime),
                                            new CommonIdeDpaScopeConfigurator(new RiderFrontendDpaScopeConfigurator(), myContainerComponents),
                                            new[] { controllerScope.Builder }
                                        )
                                    )
                                );

                                // No scope was created, so there is nothing to run.
                                if (dpaScope == null)
                                {
                                    return;
                                }

                                // Same guard as for the controller scope: Run happens only while
                                // dpaEnabledLifetime is still alive.
                                await myShellLocks.Tasks.YieldToIfNeeded(dpaEnabledLifetime);
                                
                                if (!dpaEnabledLifetime.TryExecute(() =>
                                    {
                                        ourLogger.Verbose("Start DpaScope run");
                                        dpaScope.Run();
                                        ourLogger.Verbose("End DpaScope run");
                                    }
                                ).Succeed)
                                {
                                    ourLogger.Verbose("DpaScope is not run");
                                }
                            }

                        });
                        
                        // Handled like the DPA scope, but under the monitoring flag, and the same
                        // controller scope builder is shared with it.
                        isMonitoringEnabledProperty.View(lifetime, (monitoringLifetime, isMonitoringEnabled) =>
                        {
                            if (!isMonitoringEnabled)
                            {
                                return;
                            }

                            // The created scope is discarded here; this method calls no Run on it,
                            // unlike the controller and DPA scopes.
                            TaskEx.NoAwait(scheduler.CreateScopeAsync(
                                "MonitoringScope",
                                monitoringLifetime,
                                ourLogger,
                                async monitoringScopeLifetime =>
                                {
                                    var frontendMonitoringComponents =
                                        await mySolution.GetComponentAsync<FrontendMonitoringComponents>();
                                    return new FrontendMonitoringScope(
                                        monitoringScopeLifetime,
                                        new RiderFrontendMonitoringScopeConfigurator(),
                                        frontendMonitoringComponents,
                                        new[] { controllerScope.Builder }
                                    );
                                }
                            ));
                        });
                    }
                });
        }

        /// <summary>
        /// Returns a task that finishes when the model's CollectorMode first fires within
        /// dpaLifetime.
        /// </summary>
        private static async Task AwaitCollectorMode(DpaModel dpaModel, Lifetime dpaLifetime)
        {
            ourLogger.Verbose("scope creation");
            
            var collectorModeTaskCompletionSource = new TaskCompletionSource<Unit>();
            
            // AdviseOnce handles only the first value, so SetResult runs once and the value itself
            // is ignored.
            dpaModel.CollectorMode.AdviseOnce(dpaLifetime, _ =>
            {
                collectorModeTaskCompletionSource.SetResult(Unit.Instance);
            });

            await collectorModeTaskCompletionSource.Task;
        }
    }
}
