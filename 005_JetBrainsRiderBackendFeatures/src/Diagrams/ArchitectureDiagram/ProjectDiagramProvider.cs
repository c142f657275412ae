/*
 * Builds, updates, saves and reopens project dependency diagrams, keeping one graph descriptor per
 * diagram name (fqn). A persistent graph is built from the whole solution or read from a file. A
 * view graph is then derived from it for a chosen project scope, grouped by solution folders, and
 * passed to DiagramHost, either as a full model or as a diff against the previous view graph.
 * Coupling weights are computed by rescans on the descriptor and applied back to edges through
 * ApplyCouplingToGraph. Most entry points first look up the descriptor for the fqn and silently do
 * nothing when none is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.ActionsRevised.Handlers;
using JetBrains.Application.UI.Components.Notifications;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Core;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Loading;
using JetBrains.MelbeTra.Features.Inspections.QuickFix;
using JetBrains.MelbeTra.Features.Navigation.Features.FindDependentCode;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Diagrams.ArchitectureDiagram
{
  [SolutionComponent]
  public class ProjectDiagramProvider
  {
    private readonly Lifetime myLifetime;
    private readonly IArchitectureGraphManager myGraphManager;
    private readonly ISolution mySolution;
    private readonly IShellLocks myShellLocks;
    private readonly BackgroundProgressManager myBackgroundProgressManager;
    private readonly DiagramHost myDiagramHost;
    private readonly ProjectModelViewHost myViewHost;
    private readonly RiderDiagramPersistenceProvider myPersistenceProvider;
    private readonly DataContexts myContexts;
    private readonly IActionManager myActionManager;

    /// <summary>
    /// Keyed by fqn: the solution name for the current-solution diagram, or the formatted compare
    /// title for a diagram opened from a file. Entries are added or replaced by building, full
    /// updates and opening, and nothing in this class removes them.
    /// </summary>
    private readonly Dictionary<string, RiderArchitectureGraphDescriptor> myGraphDescriptors =
      new Dictionary<string, RiderArchitectureGraphDescriptor>();

    public ProjectDiagramProvider(Lifetime lifetime, IArchitectureGraphManager graphManager,
      IShellLocks shellLocks, ISolution solution, BackgroundProgressManager backgroundProgressManager,
      DiagramHost diagramHost, ProjectModelViewHost viewHost, DataContexts contexts, 
      IActionManager actionManager, IGraphPersistence graphPersistence)
    {
      myLifetime = lifetime;
      myGraphManager = graphManager;
      myShellLocks = shellLocks;
      mySolution = solution;
      myBackgroundProgressManager = backgroundProgressManager;
      myDiagramHost = diagramHost;
      myViewHost = viewHost;
      myContexts = contexts;
      myActionManager = actionManager;

      myPersistenceProvider = new RiderDiagramPersistenceProvider(graphPersistence);
    }

    [PublicAPI]
    public void BuildProjectDiagramForCurrentSolution(ICollection<IProject> selectedProjects = null)
    {
      myShellLocks.AssertMainThread();

      var fqn = GetProjectDiagramFqn();
      var projects = selectedProjects ?? GetAllProjects();
      BuildProjectDiagram(fqn, projects, (s, model) => {myDiagramHost.ShowProjectDiagram(fqn, model);});
    }
    
    [PublicAPI]
    public void BuildProjectDiagram(string fqn)
    {
      myShellLocks.AssertMainThread();

      var projects = GetAllProjects();
      BuildProjectDiagram(fqn, projects, (s, model) => {myDiagramHost.ShowProjectDiagram(fqn, model);});
    }

    [PublicAPI]
    public void BuildProjectDiagram(string fqn, ICollection<IProject> scope,
      [CanBeNull] Action<string, RdProjectDiagramModel> buildCallback = null)
    {
      if (myGraphDescriptors.TryGetValue(fqn, out var graphDescr))
      {
        var gs = ArchitectureGroupings.SolutionFolders;
        var settings = new GraphInputSettings(scope, graphDescr.IncludeTransitive, gs, false, false, false);

        var viewGraph = GetViewGraph(graphDescr.PersistentGraph, settings);
        graphDescr.ViewGraph = viewGraph;

        // Queues every user-view project, not only the scope, and reruns the rescan only if
        // coupling was enabled on the descriptor.
        FullRescanCoupling(graphDescr.CalculateCoupling, graphDescr);

        var model = viewGraph.ToRdModel(fqn, myViewHost);
        buildCallback?.Invoke(fqn, model);
      }
      else
      {
        var graphDescriptor = BuildGraphDescriptor(scope, false, myLifetime, fqn);
        FullRescanCoupling(graphDescriptor.CalculateCoupling, graphDescriptor);
        buildCallback?.Invoke(fqn, graphDescriptor.ViewGraph.ToRdModel(fqn, myViewHost));
        myGraphDescriptors[fqn] = graphDescriptor;
      }
    }

    /// <summary>
    /// Ids that no longer map to a project are dropped before the update.
    /// </summary>
    public void UpdateProjectDiagramViewModel(string fqn, ICollection<int> scope, bool showDiff, bool showPaths,
      bool showNuGet)
    {
      UpdateProjectDiagramViewModel(fqn, GetScopeByIds(scope), showDiff, showPaths, showNuGet);
    }

    [PublicAPI]
    public void UpdateProjectDiagramViewModel(string fqn, ICollection<IProject> scope, bool showDiff, bool showPaths,
      bool showNuGet)
    {
      myShellLocks.AssertMainThread();
      if (myGraphDescriptors.TryGetValue(fqn, out var graphDescriptor))
      {
        var newViewModel = BuildViewGraphByPersistent(scope, graphDescriptor.PersistentGraph,
          graphDescriptor.IncludeTransitive, showDiff, showPaths, showNuGet);
        var diff = graphDescriptor.ViewGraph.GetDiff(newViewModel);
        graphDescriptor.ViewGraph = newViewModel;
        myDiagramHost.UpdateProjectDiagram(fqn, diff);
      }
    }

    [PublicAPI]
    public void ApplyCouplingToGraph(string fqn, ProjectReferencesCoupling coupling)
    {
      myShellLocks.AssertMainThread();

      if (!myGraphDescriptors.TryGetValue(fqn, out var descriptor))
        return;

      var edgesToUpdate = new List<RdDiagramEdge>();
      myShellLocks.ExecuteOrQueueReadLockEx("ApplyCoupling", () =>
      {
        var projectNode =
          descriptor.PersistentGraph.TryGetGraphElement(coupling.Owner) as IArchitectureProjectNode;
        if (projectNode == null)
          return;

        var resolveStore = ModuleReferencesResolveStoreEx.GetInstance(coupling.Owner);
        foreach (var edge in projectNode.Outgoing)
        {
          // Only module-to-module edges whose model element is a valid project-to-project
          // reference take part; every other edge is skipped.
          var m2m = edge as IArchitectureModuleToModuleReference;
          var reference = m2m?.GetProjectModelElement(mySolution) as IProjectToProjectReference;
          if (reference == null || !reference.IsValid())
            continue;

          // The reference is resolved through the owner's resolve store, and only an edge that
          // resolves to a project receives a weight.
          if (reference.ResolveResult(resolveStore) is IProject them)
          {
            m2m.Weight = coupling.ReferencesWeight[them];
            edgesToUpdate.Add(m2m.ToRdEdge(myViewHost));
          }
        }

        // The list is sent even when it is empty, because no edge qualified.
        myDiagramHost.UpdateProjectDiagramEdges(fqn, edgesToUpdate);
      });
    }

    [PublicAPI]
    public void ChangeScope(string fqn, List<int> scope)
    {
      if (myGraphDescriptors.TryGetValue(fqn, out var graphDescriptor))
      {
        UpdateProjectDiagramViewModel(fqn,
          GetScopeByIds(scope),
          graphDescriptor.ShowDiff, false, false);
      }
    }

    [PublicAPI]
    public void IncludeTransitive(string fqn, bool enabled, List<int> definedScope)
    {
      if (myGraphDescriptors.TryGetValue(fqn, out var graphDescriptor))
      {
        using (ReadLockCookie.Create())
        {
          graphDescriptor.IncludeTransitive = enabled;
          var scope = GetScopeByIds(definedScope);
          UpdateProjectDiagramViewModel(fqn, scope, 
            graphDescriptor.ShowDiff, false, false);
        }
      }
    }
    
    [PublicAPI]
    public void FullUpdateDiagram(string fqn)
    {
      myGraphDescriptors.TryGetValue(fqn, out var oldGraphDescr);
      var scope = GetAllProjects();
      var newDescriptor =
        BuildGraphDescriptor(scope, false, myLifetime, fqn, oldGraphDescr?.ViewGraph);
      FullRescanCoupling(newDescriptor.CalculateCoupling, newDescriptor);
      myGraphDescriptors[fqn] = newDescriptor;
      myDiagramHost.UpdateProjectDiagramScope(fqn, GetIdsByScope(scope));
    }

    [PublicAPI]
    public void SaveProjectDiagram(string fqn, string path)
    {
      if (!myGraphDescriptors.TryGetValue(fqn, out var descriptor))
        return;

      myPersistenceProvider.PersistGraph(descriptor.PersistentGraph, path);
    }

    /// <summary>
    /// Opens a saved graph as a comparison with the current solution. The graph is bound to this
    /// solution and its descriptor is created with showDiff on. The fqn is derived from the file's
    /// short name, so opening a file with the same short name replaces the earlier entry.
    /// </summary>
    public void OpenProjectDiagram(string path)
    {
      var (persistentGraph, shortName) = myPersistenceProvider.ReadGraph(path);
      var fqnForShowCurrentSln = Strings.Diagram_Compare_Current_With.Format(shortName);

      persistentGraph.BindToCurrentSolution(mySolution);
      var scope = GetAllProjects();
      var graphDescriptor = BuildGraphDescriptorByPersistentGraph(scope, false, myLifetime,
        fqnForShowCurrentSln, persistentGraph, null, true);
      myGraphDescriptors[fqnForShowCurrentSln] = graphDescriptor;
      myDiagramHost.ShowProjectDiagram(fqnForShowCurrentSln, graphDescriptor.ViewGraph.ToRdModel(fqnForShowCurrentSln, myViewHost));
    }

    [PublicAPI]
    public void RescanCoupling(bool calcCouping, string fqn)
    {
      if (myGraphDescriptors.TryGetValue(fqn, out var descriptor))
        RescanCoupling(calcCouping, descriptor);
    }

    /// <summary>
    /// Runs the find-dependent-code action on the reference behind a diagram edge. Nothing happens
    /// when the diagram is missing, when either end is not a node, when a node id no longer maps to
    /// a project, or when no persistent edge links the two projects. Only the first matching edge
    /// is used.
    /// </summary>
    public void FindEdgeUsages(RdFindEdgeUsages model)
    {
      if (!myGraphDescriptors.TryGetValue(model.Fqn, out var descriptor))
        return;
      
      if (model.Edge.Source is RdDiagramNode sourceNode 
          && model.Edge.Target is RdDiagramNode targetNode)
      {
        var source = myViewHost.GetItemById<IProject>(sourceNode.Id);
        var target = myViewHost.GetItemById<IProject>(targetNode.Id);
        if (source == null || target == null)
          return;

        var edgeDescr = descriptor.PersistentGraph.Edges
          .FirstOrDefault(x => Equals((x.Source as MelbeTra.Feature.Services.Diagrams.Architecture.Core.ArchitectureProjectNode)?.Project, source) 
                               && Equals((x.Target as MelbeTra.Feature.Services.Diagrams.Architecture.Core.ArchitectureProjectNode)?.Project, target) 
                               && x is ArchitectureGraphElementBase) as ArchitectureGraphElementBase;

        if( edgeDescr == null)
          return;

        using (ReadLockCookie.Create())
        {
          var dataRules = new List<IDataRule>();
          dataRules.AddRule("Edge", ProjectModelDataConstants.PROJECT_MODEL_ELEMENTS, new IProjectModelElement[] {edgeDescr.GetProjectModelElement(mySolution)});
          // The data context is created with an eternal lifetime rather than one tied to this
          // component.
          var dataContext = myContexts.CreateWithDataRules(Lifetime.Eternal, dataRules);
          myActionManager.Defs.GetActionDef<FindDependentCodeAction>().EvaluateAndExecute(myActionManager, dataContext);
        }
      }
    }
    
    private List<int> GetIdsByScope(ICollection<IProject> scope)
    {
      // Ids come from the view host, the same id space the frontend uses for diagram nodes and
      // scopes.
      return scope.Select(x => myViewHost.GetIdByItem(x)).ToList();
    }

    private ICollection<IProject> GetScopeByIds(ICollection<int> ids)
    {
      // Example: ids [3, 7, 9] where 7 no longer maps to a project give a scope of two projects.
      return ids.Select(x => myViewHost.GetItemById<IProject>(x)).Where(x => x!=null).ToList();
    }

    private void FullRescanCoupling(bool calcCoupling, [NotNull] RiderArchitectureGraphDescriptor descriptor)
    {
      foreach (var project in GetAllProjects())
        descriptor.AddProjectToRescan(project);

      RescanCoupling(calcCoupling, descriptor);
    }

    /// <summary>
    /// Stores the flag first so that later full rebuilds respect it. Any running rescan is stopped
    /// before a new one starts, so two passes never overlap here.
    /// </summary>
    private void RescanCoupling(bool calcCoupling, [NotNull] RiderArchitectureGraphDescriptor descriptor)
    {
      descriptor.CalculateCoupling = calcCoupling;
      if (!calcCoupling)
      {
        descriptor.StopRescan();
        return;
      }

      descriptor.StopRescan();
      descriptor.Rescan();
    }

    private ICollection<IProject> GetAllProjects()
    {
      // The list is built inside the read lock, so the project enumeration completes while the
      // lock is held.
      using (ReadLockCookie.Create())
      {
        return mySolution.GetAllProjects().Where(project => ProjectUtil.IsProjectFromUserView(project))
          .ToList();
      }
    }

    /// <summary>
    /// The persistent graph always covers the whole solution; the scope only limits the view graph
    /// derived from it.
    /// </summary>
    private RiderArchitectureGraphDescriptor BuildGraphDescriptor(ICollection<IProject> scope, bool includeTransitive,
      Lifetime lifetime, string fqn, IArcitectureViewGraph viewGraph = null)
    {
      var graph = myGraphManager.BuildFromSolution(mySolution);
      return BuildGraphDescriptorByPersistentGraph(scope, includeTransitive, lifetime, fqn, graph, viewGraph);
    }
    
    /// <summary>
    /// When a view graph is given, it is used as-is, and scope, includeTransitive and showDiff do
    /// not affect it, although showDiff is still stored on the descriptor.
    /// </summary>
    private RiderArchitectureGraphDescriptor BuildGraphDescriptorByPersistentGraph(ICollection<IProject> scope, bool includeTransitive,
      Lifetime lifetime, string fqn, IArchitecturePersistentGraph persistentModel, IArcitectureViewGraph viewGraph = null, bool showDiff = false)
    {
      var localViewGraph = viewGraph ?? BuildViewGraphByPersistent(scope, persistentModel, includeTransitive, showDiff, false, false);
      return new RiderArchitectureGraphDescriptor(lifetime, myShellLocks,
        mySolution, localViewGraph, persistentModel, myBackgroundProgressManager, this, fqn, showDiff);
    }

    private IArcitectureViewGraph BuildViewGraphByPersistent(ICollection<IProject> scope,
      IArchitecturePersistentGraph persistentGraph, bool includeTransitive, bool showDiff, bool showPaths, bool showNuGet)
    {
      // Grouping is always by solution folders.
      var gs = ArchitectureGroupings.SolutionFolders;
      var settings = new GraphInputSettings(scope, includeTransitive, gs, showDiff, showPaths, showNuGet);

      return GetViewGraph(persistentGraph, settings);
    }

    private IArcitectureViewGraph GetViewGraph(IArchitecturePersistentGraph persistentGraph, GraphInputSettings settings)
    {
      // The view model is computed under a read lock, so callers on the main thread need not take
      // one.
      using (ReadLockCookie.Create())
      {
        var viewGraph = myGraphManager.GetViewModel(persistentGraph, settings);
        return viewGraph;
      }
    }

    private string GetProjectDiagramFqn()
    {
      return mySolution.Name;
    }
  }
}
