/*
 * Connects backend unit-test sessions to the Rider frontend through the protocol host. The
 * constructor subscribes to the protocol session-manager signals and to repository session
 * destruction, and binds the wrap-long-lines setting to the frontend. Opening a session builds one
 * descriptor per session id under a lock, gives it a child lifetime, then publishes its protocol
 * model, applies saved view state and starts persistence through Execute. Closing fires
 * SessionClosed, ends that lifetime, drops the per-session entries, destroys the session in the
 * repository and removes it from the protocol map. The inherited view-model, lifetime and
 * persisted-state maps, guarded by myLock, are shared by these paths.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.ActionSystem.ActionBar;
using JetBrains.Application.UI.Components;
using JetBrains.Application.UI.Components.Theming;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.ToolWindowManagement;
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
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Sessions
{
  /// <summary>
  /// Created on demand per solution, and registered so that it hides the no-op conductor
  /// implementation.
  /// </summary>
  [SolutionComponent(InstantiationEx.DemandAnyThreadSafe)]
  public class RiderUnitTestSessionConductor : UnitTestSessionConductorBase, IHideImplementation<DefaultNoopUnitTestSessionConductor>
  {
    [NotNull] private readonly IUnitTestElementRepository myElementRepository;
    [NotNull] private readonly IShellLocks myLocks;
    [NotNull] private readonly IconHost myIconHost;
    [NotNull] private readonly IMainWindowPopupWindowContext myWindowPopupWindowContext;
    [NotNull] private readonly RiderUnitTestSessionResultDataConverter mySessionResultDataConverter;
    [NotNull] private readonly RiderUnitTestBuildWatcher myBuildWatcher;

    public RiderUnitTestSessionConductor(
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
    )
      : base(serializer, lifetime, solution, theming, application, settings, actionManager, actionBarManager,
        persistentIndexManager, toolWindowManager, sessionRepository, logger)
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

      // Sessions destroyed through the repository by any caller are routed into CloseSession, so
      // their view models and frontend entries are removed too.
      mySessionRepository.SessionDestroyed.Advise(lifetime, CloseSession);

      // Reopening is not run at once but queued as a solution-load task of kind PreparePsiModules.
      RdHost.SessionManager.EnsureSessionsAreOpened.Advise(lifetime,
        _ => solutionLoadTaskScheduler.EnqueueTask(new SolutionLoadTask("RiderUnitTestSessionConductor::EnsureSessionsAreOpened",
          SolutionLoadTaskKinds.PreparePsiModules, EnsureSessionsAreOpened)));
      RdHost.SessionManager.CloseAllSessions.Advise(lifetime, _ => DestroyAllSession());
      RdHost.SessionManager.CloseSession.Advise(lifetime, CloseSession);
      // The frontend's selected session id drives the backend ActiveSession property.
      RdHost.SessionManager.ActiveSessionId.Advise(lifetime, sessionId => ActiveSession.SetValue(GetSession(sessionId)));
      RdHost.SessionManager.Navigate.Advise(lifetime, args => NavigateToElement(args.SessionId, args.ElementId, args.RequestFocus));

      // The backend setting flows into the frontend global option for as long as the conductor
      // lifetime lives.
      new RdFreeThreadedBinder(myLifetime, myLocks, nameof(RiderUnitTestSessionConductor))
        .FlowInto(unitTestSettings.WrapLongLinesInUnitTestSessionOutput,
          RdHost.GlobalOptions.WrapLongLinesInUnitTestSessionOutput, "WrapLongLinesInUnitTestSessionOutput");

      InitSettingsForIntegrationTests(lifetime, integrationTestTargetsDiscovery);
    }

    public RdUnitTestHost RdHost { get; }
    public RunHostProvider ProcessHostProvider { get; }
    public DebugHostProvider DebugHostProvider { get; }

    public IUnitTestingFacade Facade => mySolution.GetComponent<IUnitTestingFacade>();

    [NotNull] public RiderUnitTestSettings RiderUnitTestSettings { get; }

    public override IUnitTestSessionTreeViewModel OpenSession(IUnitTestSession session, bool activate = true)
    {
      // A descriptor is built only when none exists for the id, but the open request with the
      // activate flag is sent to the frontend on every call.
      var descriptor = myViewModels.GetOrAdd(session.Id, _ => CreateDescriptor(session));
      Execute(nameof(OpenSession), () => RdHost.SessionManager.OpenSession(new RdUnitTestOpenSessionArgs(session.Id, activate)));

      return descriptor;
    }

    private void DestroyAllSession()
    {
      // The list is a snapshot because each destruction can reach CloseSession, which removes
      // entries from myViewModels while the loop runs.
      foreach (var session in myViewModels.Values.Select(d => d.Session).ToList())
        DestroySession(session);
    }

    public void DestroySession([CanBeNull] IUnitTestSession session)
    {
      // A null session is ignored.
      if (session == null)
        return;

      mySessionRepository.DestroySession(session);
    }

    public override void CloseSession(IUnitTestSession session)
    {
      lock (myLock)
      {
        // An unknown or already closed id returns here, so if the repository's SessionDestroyed
        // event calls back into this method after the removal below, the nested call does nothing.
        if (!myViewModels.ContainsKey(session.Id))
          return;

        var descriptor = myViewModels[session.Id];
        SessionClosed.Fire(descriptor);
        myLogger.Info("Unit-test session '{0}' ({1}) closed", session.Name.Value, session.Id);

        // Terminating the stored lifetime ends the descriptor and its persistence subscription; a
        // lifetime already ended is left alone.
        var lifetimeDef = myViewModelsLifetimes.GetValueSafe(session.Id);
        if (lifetimeDef != null && lifetimeDef.Lifetime.IsAlive)
          lifetimeDef.Terminate();

        myViewModels.TryRemove(session.Id, out _);
        myViewModelsLifetimes.TryRemove(session.Id, out _);
        myViewModelsPersistentState.Remove(session.Id);
        mySessionRepository.DestroySession(session);
      }

      // Removal from the protocol session map happens outside the lock and may run later through
      // Execute.
      Execute(nameof(UnitTestSessionConductorBase.CloseSession), () => RdHost.Sessions.Remove(session.Id));
    }

    public void CloseSession(Guid sessionId)
    {
      // An id the repository does not know is ignored.
      var session = mySessionRepository.GetById(sessionId);
      if (session != null)
        CloseSession(session);
    }

    private RiderUnitTestSessionDescriptor CreateDescriptor(IUnitTestSession session)
    {
      RiderUnitTestSessionDescriptor descriptor;
      // The child lifetime of the conductor lifetime ends either on CloseSession or when the
      // conductor itself shuts down.
      var lifetimeDef = Lifetime.Define(myLifetime);
      lock (myLock)
      {
        // A second descriptor for the same id is refused with an exception rather than replacing
        // the first.
        if (myViewModels.ContainsKey(session.Id))
          throw new InvalidOperationException($"View model for session with id `{session.Id}` already exists");

        descriptor = new RiderUnitTestSessionDescriptor(lifetimeDef.Lifetime, myLogger, mySolution, myLocks, myIconHost,
          session, mySolution.GetComponent<IUnitTestResultManager>(), mySolution.GetComponent<IUnitTestViewModelFactory>(),
          mySolution.GetComponent<StackTracePathResolverCache>(), myElementRepository, myWindowPopupWindowContext, this,
          mySessionResultDataConverter, myBuildWatcher, mySolution.GetComponent<IUnitTestExplorationFacade>(),
          mySolution.GetComponent<IByTargetFrameworkCache>(), mySolution.GetComponent<IUnitTestingInitializationAwaiter>());

        // Only the lifetime is stored here; the descriptor enters myViewModels through the
        // GetOrAdd call that invoked this method.
        myViewModelsLifetimes[session.Id] = lifetimeDef;

        myLogger.Info("Create unit-test session view model '{0}' ({1})", session.Name.Value, session.Id);
      }

      // Protocol and state work runs through Execute, so it may happen after this method has
      // already returned the descriptor.
      Execute(nameof(CreateDescriptor), () =>
      {
        using (ReadLockCookie.Create())
        {
          // reverts at session deletion
          RdHost.Sessions[session.Id] = descriptor.RdSession;

          descriptor.Initialize();

          // When no saved view state exists for the id, state is null and nothing is applied.
          var state = GetViewModelState(session.Id);
          state?.Apply(descriptor, mySolution);

          PersistSessionWhenModified(lifetimeDef.Lifetime, descriptor);
        }

        // SessionOpened fires only after the protocol model, initialization and saved state are in
        // place, and outside the read lock.
        SessionOpened.Fire(descriptor);
      });

      return descriptor;
    }

    private void InitSettingsForIntegrationTests(Lifetime lifetime, IIntegrationTestTargetsDiscovery integrationTestTargetsDiscovery)
    {
      // Both options are reset to an empty list and null first, so the frontend has defined values
      // even with no discovery component.
      RdHost.AdditionalLaunchOptions.AllPlatformsForIntegrationTests.Value = new();
      RdHost.AdditionalLaunchOptions.SelectedPlatformForIntegrationTests.Value = null;

      if (integrationTestTargetsDiscovery == null)
        return;

      integrationTestTargetsDiscovery.IsUiEnabled.ForEachValue(lifetime, (_, isUiEnabled) =>
      {
        // Values are copied only when the UI is enabled and discovery has finished; turning the UI
        // off later leaves the last copied values in place.
        if (isUiEnabled && integrationTestTargetsDiscovery.HasFinished.Value)
        {
          RdHost.AdditionalLaunchOptions.AllPlatformsForIntegrationTests.Value =
            [..integrationTestTargetsDiscovery.AllPlatforms.Keys];
          RdHost.AdditionalLaunchOptions.SelectedPlatformForIntegrationTests.Value =
            integrationTestTargetsDiscovery.SelectedPlatformId;
        }
      });
    }

    protected void Execute(string name, Action action)
    {
      // The queue label is the runtime type name plus the operation, for example
      // RiderUnitTestSessionConductor.OpenSession.
      myLocks.ExecuteOrQueue(myLifetime, GetType().Name + "." + name, action);
    }

    public void RerunSession([NotNull] IUnitTestSession session)
    {
      // Reruns the session's current criterion with the run host provider, reporting into the same
      // session.
      Facade.Run(session.Criterion.Value).Using(ProcessHostProvider).In.Session(session);
    }

    public void DebugSession([NotNull] IUnitTestSession session)
    {
      // Same as RerunSession but with the debug host provider.
      Facade.Run(session.Criterion.Value).Using(DebugHostProvider).In.Session(session);
    }

    public void NavigateToElement(Guid sessionId, int elementId, bool requestFocus)
    {
      // The whole lookup runs under a unit-test read lock so the tree model and host ids stay
      // consistent while they are read.
      using (UT.ReadLock())
      {
        // Navigation requests for sessions without a Rider descriptor are dropped.
        if (!(myViewModels.GetValueSafe(sessionId) is RiderUnitTestSessionDescriptor descriptor))
          return;

        var unitTestElementId = (Int32<IUnitTestElement>)elementId;
        // An element id equal to the O value is dropped.
        if (unitTestElementId == Int32<IUnitTestElement>.O)
          return;
        // check that element is presented in session
        if (descriptor.TreeModel.EvaluateTo(unitTestElementId) == null)
          return;

        // A tree node id that is zero or negative means no node was found, so nothing is selected.
        var id = descriptor.TreeHost.TryGetId(unitTestElementId, true);
        if (id <= 0)
          return;
        descriptor.RdSession.TreeDescriptor.SelectNode(new RdUnitTestNavigateArgs(id, requestFocus));
      }
    }
  }
}
