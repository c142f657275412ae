/*
 * Connects backend unit-test sessions to the frontend protocol host by keeping one descriptor
 * (view model) per session id, registering its protocol session, and tearing both down when the
 * session closes. The constructor stores its dependencies and runs MainThreadInit on the
 * dispatcher thread, either directly or queued. MainThreadInit subscribes to session-manager
 * signals (close, close all, active session, navigate, tool window ready) and to repository
 * destruction. OpenSession, CreateDescriptor and CloseSession share myViewModels,
 * myViewModelsLifetimes and myViewModelsPersistentState under myLock. Protocol changes go through
 * Execute, and reruns or debug runs go through the facade with the run or debug host provider.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ActionSystem.ActionBar;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Components;
using JetBrains.Application.UI.Components.Theming;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.IDE.StackTrace;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Exploration;
using JetBrains.MelbeTra.UnitTestFramework.Initialization;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Caches;
using JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Marshalling;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.Settings;
using JetBrains.MelbeTra.UnitTestFramework.UI;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.UnitTestSessionTree;
using JetBrains.Rider.Backend.Features.UnitTesting.TreeModel;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UnitTesting;
using JetBrains.Threading;
using JetBrains.UI.RdFramework;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.Concurrency;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Sessions
{
  /// <summary>
  /// Registered as a solution component and marked with IHideImplementation over
  /// DefaultNoopUnitTestSessionConductor.
  /// </summary>
  [SolutionComponent((Instantiation)4)]
  public class RiderUnitTestSessionConductor : UnitTestSessionConductorBase, IHideImplementation<DefaultNoopUnitTestSessionConductor>
  {
    [NotNull]
    private readonly IUnitTestElementRepository myElementRepository;

    [NotNull]
    private readonly IShellLocks myLocks;

    [NotNull]
    private readonly IconHost myIconHost;

    [NotNull]
    private readonly IMainWindowPopupWindowContext myWindowPopupWindowContext;

    [NotNull]
    private readonly RiderUnitTestSessionResultDataConverter mySessionResultDataConverter;

    [NotNull]
    private readonly RiderUnitTestBuildWatcher myBuildWatcher;

    /// <summary>
    /// Resolved once in the constructor from the current solution; all protocol reads and writes in
    /// this class go through it.
    /// </summary>
    public RdUnitTestHost RdHost { get; }

    public RunHostProvider ProcessHostProvider { get; }

    public DebugHostProvider DebugHostProvider { get; }

    [NotNull]
    public RiderUnitTestSettings RiderUnitTestSettings { get; }

    /// <summary>
    /// Looked up from the solution container on every access rather than cached in a field.
    /// </summary>
    public IUnitTestingFacade Facade
    {
      get
      {
        return mySolution.GetComponent<IUnitTestingFacade>();
      }
    }

    /// <summary>
    /// integrationTestTargetsDiscovery is optional; when it is null,
    /// InitSettingsForIntegrationTests only resets the integration-test launch options and
    /// subscribes to nothing.
    /// </summary>
    public RiderUnitTestSessionConductor
    (
      UnitTestingSerializer serializer, 
      [NotNull] Lifetime lifetime, 
      [NotNull] ISolution solution, 
      [NotNull] ISolutionLoadTasksScheduler solutionLoadTaskScheduler,
      [NotNull] ITheming theming, 
      [NotNull] IUIApplication application, 
      [NotNull] IUnitTestingSettings settings, 
      [NotNull] IActionManager actionManager, 
      [NotNull] IActionBarManager actionBarManager, 
      [NotNull] IPersistentIndexManager persistentIndexManager, 
      [NotNull] ToolWindowManager toolWindowManager, 
      [NotNull] IUnitTestElementRepository elementRepository, 
      [NotNull] IUnitTestSessionRepository sessionRepository, 
      [NotNull] ILogger logger,
      [NotNull] IShellLocks locks,
      [NotNull] IconHost iconHost,
      [NotNull] SolutionModel solutionModel,
      [NotNull] IMainWindowPopupWindowContext windowPopupWindowContext,
      [NotNull] RunHostProvider processHostProvider,
      [NotNull] DebugHostProvider debugHostProvider,
      [NotNull] RiderUnitTestSessionResultDataConverter sessionResultDataConverter,
      [NotNull] RiderUnitTestSettings unitTestSettings,
      [NotNull] RiderUnitTestBuildWatcher buildWatcher,
      [CanBeNull] IIntegrationTestTargetsDiscovery integrationTestTargetsDiscovery = null
    ) : base(serializer, lifetime, solution, theming, application, settings, actionManager, actionBarManager, persistentIndexManager, toolWindowManager, sessionRepository, logger)
    {
      myElementRepository = elementRepository;
      myLocks = locks;
      myIconHost = iconHost;
      myWindowPopupWindowContext = windowPopupWindowContext;
      mySessionResultDataConverter = sessionResultDataConverter;
      myBuildWatcher = buildWatcher;
      RdHost = solutionModel.GetCurrentSolution().GetRdUnitTestHost();
      ProcessHostProvider = processHostProvider;
      DebugHostProvider = debugHostProvider;
      RiderUnitTestSettings = unitTestSettings;

      // MainThreadInit subscribes to protocol signals, so it must run on the dispatcher; off that
      // thread it is queued on the reentrancy guard and bound to the component lifetime.
      if (myLocks.Dispatcher.CheckAccess())
      {
        MainThreadInit(solutionLoadTaskScheduler, integrationTestTargetsDiscovery);
      }
      else
      {
        myLocks.ReentrancyGuard.Queue(lifetime, GetType().Name + "::MainThreadInit", () =>
        {
          MainThreadInit(solutionLoadTaskScheduler, integrationTestTargetsDiscovery);
        });
      }
      
      // Flows the WrapLongLinesInUnitTestSessionOutput setting into the protocol's global options
      // for as long as myLifetime lives.
      new RdFreeThreadedBinder(myLifetime, myLocks, "RiderUnitTestSessionConductor")
        .FlowInto(unitTestSettings.WrapLongLinesInUnitTestSessionOutput, RdHost.GlobalOptions.WrapLongLinesInUnitTestSessionOutput, nameof(UnitTestSessionConductorSettingsKeys.WrapLongLinesInUnitTestSessionOutput));
    }

    private void MainThreadInit(ISolutionLoadTasksScheduler solutionLoadTaskScheduler, IIntegrationTestTargetsDiscovery integrationTestTargetsDiscovery)
    {
      // Sessions destroyed through the repository by any caller also drop their view model here.
      // If this fires from inside CloseSession, the entry is already removed, so the nested call
      // returns at the ContainsKey check.
      mySessionRepository.SessionDestroyed.Advise(myLifetime, CloseSession);

      // AdviseUntil keeps listening while the handler returns false. On the first true value it
      // enqueues one Open-kind solution-load task for EnsureSessionsAreOpened and then
      // unsubscribes by returning true.
      RdHost.SessionManager.ToolWindowIsInitialized.AdviseUntil(myLifetime, newValue =>
      {
        if (!newValue)
          return false;
        solutionLoadTaskScheduler.EnqueueTask(new SolutionLoadTask(GetType(), SolutionLoadTaskKinds.Open, EnsureSessionsAreOpened));
        return true;
      });

      RdHost.SessionManager.CloseAllSessions.Advise(myLifetime, _ => DestroyAllSession());

      RdHost.SessionManager.CloseSession.Advise(myLifetime, CloseSession);

      // Maps the frontend's active id to a session through GetSession and publishes it as
      // ActiveSession.
      RdHost.SessionManager.ActiveSessionId.Advise(myLifetime, sessionId => { ActiveSession.SetValue(GetSession(sessionId)); });

      RdHost.SessionManager.Navigate.Advise(myLifetime, args => NavigateToElement(args.SessionId, args.ElementId, args.RequestFocus));

      InitSettingsForIntegrationTests(myLifetime, integrationTestTargetsDiscovery);
    }

    /// <summary>
    /// GetOrAdd builds a descriptor only when none exists for the id. Repeated calls reuse the
    /// existing model but still ask the frontend to open the session, activating it when requested.
    /// </summary>
    public override IUnitTestSessionTreeViewModel OpenSession(IUnitTestSession session, bool activate = true)
    {
      var model = myViewModels.GetOrAdd(session.Id, _ => CreateDescriptor(session));
      Execute(nameof(OpenSession), () => RdHost.SessionManager.OpenSession(new RdUnitTestOpenSessionArgs(session.Id, activate)));
      return model;
    }

    private void DestroyAllSession()
    {
      // The sessions are copied to a list first, so removals triggered while destroying them do
      // not change the collection being enumerated.
      foreach (var session in myViewModels.Values.Select(d => d.Session).ToList()) 
        DestroySession(session);
    }

    /// <summary>
    /// A null session is ignored. Cleanup goes through the repository, so view-model removal
    /// depends on the SessionDestroyed subscription.
    /// </summary>
    public void DestroySession([CanBeNull] IUnitTestSession session)
    {
      if (session == null) 
        return;

      mySessionRepository.DestroySession(session);
    }

    /// <summary>
    /// Closing an id without a view model does nothing. SessionClosed fires while the descriptor is
    /// still registered; then its lifetime ends, the three maps drop the id, and the repository
    /// destroys the session.
    /// </summary>
    public override void CloseSession(IUnitTestSession session)
    {
      lock (myLock)
      {
        if (!myViewModels.ContainsKey(session.Id))
          return;

        var descriptor = myViewModels[session.Id];

        SessionClosed.Fire(descriptor);

        myLogger.Info("Unit-test session '{0}' ({1}) closed", session.Name.Value, session.Id);

        // The IsAlive check avoids terminating a lifetime that has already ended, for example when
        // myLifetime was torn down first.
        var lifetimeDef = myViewModelsLifetimes.GetValueSafe(session.Id);
        if (lifetimeDef != null)
        {
          var lifetime = lifetimeDef.Lifetime;
          if (lifetime.IsAlive)
            lifetimeDef.Terminate();
        }

        myViewModels.TryRemove(session.Id, out _);
        myViewModelsLifetimes.TryRemove(session.Id, out _);
        myViewModelsPersistentState.Remove(session.Id);

        mySessionRepository.DestroySession(session);
      }

      // Removal from the protocol map runs outside myLock through Execute, so it may happen after
      // this method returns.
      Execute(nameof(CloseSession), () => { RdHost.Sessions.Remove(session.Id); });
    }

    /// <summary>
    /// Overload used by the protocol signal; ids the repository does not know are ignored.
    /// </summary>
    public void CloseSession(Guid sessionId)
    {
      var session = mySessionRepository.GetById(sessionId);
      if (session != null)
      {
        CloseSession(session);
      }
    }

    /// <summary>
    /// Builds and records the descriptor under myLock. Protocol registration, Initialize, restoring
    /// saved state, persistence wiring and SessionOpened then run through Execute, so the returned
    /// descriptor may not be initialized yet.
    /// </summary>
    private RiderUnitTestSessionDescriptor CreateDescriptor(IUnitTestSession session)
    {
      RiderUnitTestSessionDescriptor descriptor;
      // A child of myLifetime, so component shutdown also ends every session's lifetime.
      var lifetimeDef = Lifetime.Define(myLifetime);

      lock (myLock)
      {
        // An existing view model for the id is treated as an error rather than replaced.
        if (myViewModels.ContainsKey(session.Id))
          throw new InvalidOperationException($"View model for session with id `{session.Id}` already exists");
        
        descriptor = new RiderUnitTestSessionDescriptor(
          lifetimeDef.Lifetime, 
          myLogger, 
          mySolution, 
          myLocks,
          myIconHost,
          session,
          mySolution.GetComponent<IUnitTestResultManager>(),
          mySolution.GetComponent<IUnitTestViewModelFactory>(), 
          mySolution.GetComponent<StackTracePathResolverCache>(), 
          myElementRepository, 
          myWindowPopupWindowContext,
          this, 
          mySessionResultDataConverter, 
          myBuildWatcher,
          mySolution.GetComponent<IUnitTestExplorationFacade>(),
          mySolution.GetComponent<IByTargetFrameworkCache>(),
          mySolution.GetComponent<IUnitTestingInitializationAwaiter>());

        // Kept so CloseSession can terminate this session's lifetime later.
        myViewModelsLifetimes[session.Id] = lifetimeDef;
        myLogger.Info("Create unit-test session view model '{0}' ({1})", session.Name.Value, session.Id);
      }

      Execute(nameof(CreateDescriptor), () =>
      {
        using (ReadLockCookie.Create())
        {
          // The protocol session is registered before Initialize runs.
          RdHost.Sessions[session.Id] = descriptor.RdSession;
          descriptor.Initialize();

          // When no state is stored for the id, the descriptor keeps its initial state.
          var state = GetViewModelState(session.Id);
          state?.Apply(descriptor, mySolution);

          // Bound to the session lifetime, so persisting stops once CloseSession terminates it.
          PersistSessionWhenModified(lifetimeDef.Lifetime, descriptor);
        }

        // Fired after initialization and outside the read lock.
        SessionOpened.Fire(descriptor);
      });
      return descriptor;
    }

    private void InitSettingsForIntegrationTests(Lifetime lifetime, IIntegrationTestTargetsDiscovery integrationTestTargetsDiscovery)
    {
      // These options are reset on every call, even when no discovery component exists.
      RdHost.AdditionalLaunchOptions.AllPlatformsForIntegrationTests.Value = new List<string>();
      RdHost.AdditionalLaunchOptions.SelectedPlatformForIntegrationTests.Value = null;

      if (integrationTestTargetsDiscovery == null) 
        return;

      // Runs for the current IsUiEnabled value and for each later change.
      integrationTestTargetsDiscovery.IsUiEnabled.ForEachValue(lifetime, (valueLifetime, isUiEnabled) =>
      {
        // When the integration-test UI is disabled, the selected session container is told to
        // destroy its session under a write lock.
        if (!isUiEnabled)
        {
          using (ReadLockCookie.Create())
          using (WriteLockCookie.Create(true))
          {
            RdHost.SessionManager.SelectedUnitTestSessionContainer.DestroySession.Fire(Unit.Instance);
          }
        }

        // Each assignment starts from the current UserDefaults value, so the platform type set
        // here survives the timeout update below. Both protocol values are read when IsUiEnabled
        // changes, not when they change.
        integrationTestTargetsDiscovery.UserDefaults.Value = integrationTestTargetsDiscovery.UserDefaults.Value
          .WithPlatformType(RiderUnitTestSettingsPlatformTypeConverter.GetUnitTestingPlatformType(RdHost.AdditionalLaunchOptions.PlatformType.Value));
        integrationTestTargetsDiscovery.UserDefaults.Value = integrationTestTargetsDiscovery.UserDefaults.Value
          .WithTimeout(RdHost.AdditionalLaunchOptions.DefaultRunTimeout.Value);
      });
    }

    /// <summary>
    /// Runs the action through ExecuteOrQueue, named after the concrete type and the caller, for as
    /// long as myLifetime lives.
    /// </summary>
    protected void Execute(string name, Action action)
    {
      myLocks.ExecuteOrQueue(myLifetime, GetType().Name + "." + name, action);
    }

    /// <summary>
    /// Reruns the session's current criterion with the run host and reports the results into the
    /// same session.
    /// </summary>
    public void RerunSession([NotNull] IUnitTestSession session)
    {
      Facade.Run(session.Criterion.Value)
        .Using(ProcessHostProvider)
        .In.Session(session);
    }

    /// <summary>
    /// Same as RerunSession, but launches through the debug host provider.
    /// </summary>
    public void DebugSession([NotNull] IUnitTestSession session)
    {
      Facade.Run(session.Criterion.Value)
        .Using(DebugHostProvider)
        .In.Session(session);
    }

    /// <summary>
    /// Under the unit-test read lock, each check returns silently: an unknown session id, an
    /// element id equal to Int32&lt;IUnitTestElement&gt;.O, an element missing from the tree model,
    /// or a node id that is not positive. Only then is the frontend tree asked to select the node.
    /// </summary>
    public void NavigateToElement(Guid sessionId, int elementId, bool requestFocus)
    {
      using (UT.ReadLock())
      {
        var viewModel = myViewModels.GetValueSafe(sessionId) as RiderUnitTestSessionDescriptor;
        if (viewModel == null) return;

        var modelElementId = new Int32<IUnitTestElement>(elementId);
        if (modelElementId == Int32<IUnitTestElement>.O) return;

        if (viewModel.TreeModel.EvaluateTo<Node>(modelElementId) == null) return;
        var nodeId = viewModel.TreeHost.TryGetId(modelElementId, true);
        // A node id of zero or below is treated as no node to select.
        if (nodeId <= 0) return;

        viewModel.RdSession.TreeDescriptor.SelectNode(new RdUnitTestNavigateArgs(nodeId, requestFocus));
      }
    }
  }
}
