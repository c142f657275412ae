// Stand-in for the vendor platform's UnitTestSessionConductorBase: the view models of the open sessions, by session id, with their lifetimes, the active one and the signals of their opening and closing; the view state of sessions is kept in memory (its persistence is not here).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.ActionSystem.ActionBar;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Components;
using JetBrains.Application.UI.Components.Theming;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Marshalling;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.Settings;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Session
{
  public abstract class UnitTestSessionConductorBase : IUnitTestSessionConductor
  {
    protected readonly object myLock = new object();
    protected readonly Lifetime myLifetime;
    protected readonly ISolution mySolution;
    protected readonly IUnitTestSessionRepository mySessionRepository;
    protected readonly ILogger myLogger;
    protected readonly ConcurrentDictionary<Guid, IUnitTestSessionTreeViewModel> myViewModels = new ConcurrentDictionary<Guid, IUnitTestSessionTreeViewModel>();
    protected readonly ConcurrentDictionary<Guid, LifetimeDefinition> myViewModelsLifetimes = new ConcurrentDictionary<Guid, LifetimeDefinition>();
    protected readonly Dictionary<Guid, SessionViewState> myViewModelsPersistentState = new Dictionary<Guid, SessionViewState>();

    protected UnitTestSessionConductorBase(UnitTestingSerializer serializer, Lifetime lifetime, ISolution solution, ITheming theming, IUIApplication application,
      IUnitTestingSettings settings, IActionManager actionManager, IActionBarManager actionBarManager, IPersistentIndexManager persistentIndexManager,
      ToolWindowManager toolWindowManager, IUnitTestSessionRepository sessionRepository, ILogger logger)
    {
      myLifetime = lifetime;
      mySolution = solution;
      mySessionRepository = sessionRepository;
      myLogger = logger;
    }

    public ISignal<IUnitTestSessionTreeViewModel> SessionOpened { get; } = new Signal<IUnitTestSessionTreeViewModel>();
    public ISignal<IUnitTestSessionTreeViewModel> SessionClosed { get; } = new Signal<IUnitTestSessionTreeViewModel>();
    public IProperty<IUnitTestSessionTreeViewModel> ActiveSession { get; } = new Property<IUnitTestSessionTreeViewModel>("UnitTestSessionConductor.ActiveSession");
    public IEnumerable<IUnitTestSessionTreeViewModel> Sessions => myViewModels.Values;

    public abstract IUnitTestSessionTreeViewModel OpenSession(IUnitTestSession session, bool activate = true);
    public abstract void CloseSession(IUnitTestSession session);

    public IUnitTestSessionTreeViewModel GetSession(IUnitTestSession session) => session == null ? null : GetSession(session.Id);
    public IUnitTestSessionTreeViewModel GetSession(Guid sessionId) => myViewModels.TryGetValue(sessionId, out var viewModel) ? viewModel : null;

    /// <summary>Opens the sessions of the repository that have no window yet.</summary>
    protected void EnsureSessionsAreOpened()
    {
      foreach (var session in mySessionRepository.GetAll().Where(s => !myViewModels.ContainsKey(s.Id)).ToList())
        OpenSession(session, false);
    }

    protected SessionViewState GetViewModelState(Guid sessionId)
    {
      lock (myViewModelsPersistentState) return myViewModelsPersistentState.TryGetValue(sessionId, out var state) ? state : null;
    }

    /// <summary>Keeps the session's selection when it changes, for the session's next window.</summary>
    protected void PersistSessionWhenModified(Lifetime lifetime, IUnitTestSessionTreeViewModel viewModel) =>
      viewModel.SelectedNode.Change.Advise(lifetime, args =>
      {
        if (!args.HasNew) return;
        lock (myViewModelsPersistentState) myViewModelsPersistentState[viewModel.Session.Id] = new SessionViewState(args.New);
      });

    protected sealed class SessionViewState
    {
      private readonly IUnitTestTreeNode mySelectedNode;
      public SessionViewState(IUnitTestTreeNode selectedNode) => mySelectedNode = selectedNode;

      public void Apply(IUnitTestSessionTreeViewModel viewModel, ISolution solution)
      {
        if (mySelectedNode != null && !mySelectedNode.IsDisposed) viewModel.SelectedNode.Value = mySelectedNode;
      }
    }
  }
}
