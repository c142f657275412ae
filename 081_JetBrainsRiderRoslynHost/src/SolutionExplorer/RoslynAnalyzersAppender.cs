/*
 * Fills analyzer reference nodes in the project-model view with the diagnostic descriptors that
 * the Roslyn worker reports. Expanding a node records it as pending and fires a 50 ms grouping
 * event. Once Roslyn is initialized, each diagnostics update is applied at once to every tracked
 * node, and again to still-pending nodes whenever the grouping event fires; those nodes are then
 * marked expanded. A diagnostic-id map records every descriptor shown, so repeats are skipped,
 * stale ones are removed and severity changes refresh existing nodes. When the worker's lifetime
 * ends, all descriptor nodes are cleared.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.changes;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl;
using JetBrains.ProjectModel.ProjectImplementation;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.Appenders;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Managers;
using JetBrains.RdBackend.Common.Features.Util.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Env;
using JetBrains.Rider.Model;
using JetBrains.Roslyn.Host.Core.Analyzers;
using JetBrains.Roslyn.Host.Facade;
using JetBrains.Roslyn.Host.Integration.Monitor;
using JetBrains.Roslyn.Host.Integration.Settings;
using JetBrains.Roslyn.Host.Models;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Roslyn.Host.SolutionExplorer;

/// <summary>
/// Solution-level appender of the Roslyn analyzers as project descriptors.
/// </summary>
[SolutionComponent(Instantiation.DemandAnyThread)]
[ZoneMarker(typeof(IRiderFeatureZone))]
public class RoslynAnalyzersAppender
{
  private readonly ILogger myLogger;
  private readonly ISolution mySolution;
  private readonly IShellLocks myShellLocks;
  private readonly ProjectReferencesAppender myProjectReferencesAppender;
  private readonly ProjectModelViewHost myProjectModelViewHost;
  private readonly IRoslynFacade myRoslynFacade;
  private readonly RoslynSettingsServiceSolutionLevel myRoslynSettingsService;
  /// <summary>
  /// Diagnostic id to the descriptor nodes currently in the view; Prepare reads it to skip repeats,
  /// CleanupCurrent and CleanAllAnalyzerReferences remove from it, and UpdateDiagnostic looks up
  /// nodes in it to refresh.
  /// </summary>
  private readonly OneToSetMap<string, RoslynAnalyzerDiagnosticDescriptor> myDiagnosticIdMap;

  /// <summary>
  /// Groups expand requests: its Outgoing signal follows incoming ones after the 50 ms interval, so
  /// a burst of expansions is served by one ViewDiagnostics pass.
  /// </summary>
  private readonly GroupingEvent myGroupingEvent;

  // not thread-safe!
  private readonly Dictionary<RoslynAnalyzerReference, bool> myReferenceToIsExpanded = new ();

  public RoslynAnalyzersAppender(Lifetime lifetime, ILogger logger, ISolution solution, IShellLocks shellLocks,
    ProjectReferencesAppender projectReferencesAppender, ProjectModelViewHost projectModelViewHost,
    RoslynInitializedMonitor roslynInitializedMonitor, IRoslynFacade roslynFacade,
    RoslynSettingsServiceSolutionLevel roslynRoslynSettingsService, ChangeManager changeManager)
  {
    myLogger = logger;
    mySolution = solution;
    myShellLocks = shellLocks;
    myProjectReferencesAppender = projectReferencesAppender;
    myProjectModelViewHost = projectModelViewHost;
    myRoslynFacade = roslynFacade;
    myRoslynSettingsService = roslynRoslynSettingsService;
    myDiagnosticIdMap = new OneToSetMap<string, RoslynAnalyzerDiagnosticDescriptor>();

    changeManager.Changed.Advise(lifetime, OnChange);

    myGroupingEvent = myShellLocks.GroupingEvents.CreateEvent(
      lifetime, "RoslynAnalyzersAppender.OnExpand", TimeSpan.FromMilliseconds(50),
      Rgc.Guarded, null);

    // A reference is set to false (pending) even if it was already expanded, so the next grouping
    // pass fills it again and completes its expansion.
    projectModelViewHost.RegisterExpandProvider<RoslynAnalyzerReference>(reference =>
    {
      mySolution.Locks.AssertMainThread();

      myReferenceToIsExpanded[reference] = false;
      myGroupingEvent.FireIncoming();
    });

    roslynInitializedMonitor.Initialized.WhenTrue(lifetime, ViewRoslynInitialized);

    myRoslynSettingsService.SeveritySet.Advise(lifetime, UpdateDiagnostic);
  }

  private void OnChange(ChangeEventArgs args)
  {
    mySolution.Locks.AssertMainThread();

    // With no tracked references there is nothing a removal could affect, so the change is not
    // inspected.
    if (myReferenceToIsExpanded.Count == 0)
      return;

    var projectModelChange = args.ChangeMap.GetChange<ProjectModelChange>(mySolution);
    // Changes that open or close the whole solution are ignored; for other edits the visitor calls
    // OnModelChange on each nested change.
    if (projectModelChange is { IsClosingSolution: false, IsOpeningSolution: false })
    {
      var projectModelChangeDeltaVisitor =
        new RecursiveProjectModelChangeDeltaVisitor(OnModelChange, projectModelDelta: null);
      projectModelChange.Accept(projectModelChangeDeltaVisitor);
    }

    return;

    void OnModelChange(ProjectModelChange modelChange)
    {
      // Only removals of analyzer references that were tracked are dropped and traced.
      if (modelChange.ProjectModelElement is RoslynAnalyzerReference reference && modelChange.IsRemoved &&
          myReferenceToIsExpanded.Remove(reference))
      {
        myLogger.Trace($"Removed reference: {reference}");
      }
    }
  }

  private void UpdateDiagnostic(string diagnosticId)
  {
    mySolution.Locks.AssertMainThread();

    // One batch groups the refresh of every descriptor node under this id, for example the same id
    // shown under two projects.
    using (myProjectModelViewHost.CreateBatchCookie())
      foreach (var descriptor in myDiagnosticIdMap.GetValuesSafe(diagnosticId))
        myProjectModelViewHost.UpdateItemIfExists(descriptor);
  }

  /// <summary>
  /// When the worker lifetime ends, clearing of all descriptor nodes is queued on the main thread;
  /// meanwhile the tracker facade streams diagnostic updates into ViewDiagnostics under that
  /// lifetime.
  /// </summary>
  private void ViewRoslynInitialized(Lifetime roslynWorkerLifetime)
  {
    // this is not true, but for now it does not matter
    // after worker restart - the appender will be launched again and thus will have new connectivity

    roslynWorkerLifetime.OnTermination(() =>
      mySolution.Locks.ExecuteOrQueue("RoslynAnalyzersAppender.CleanAllAnalyzerReferences", CleanAllAnalyzerReferences));

    myRoslynFacade.ScopeFacade((IRoslynDiagnosticsTrackerFacade f) =>
    {
      f.ViewDiagnostics(roslynWorkerLifetime, ViewDiagnostics);
    });
  }

  private void ViewDiagnostics(Lifetime viewLifetime,
    IReadOnlyList<IRoslynDiagnosticsTrackerFacade.UpdatedDiagnostic> updatedDiagnostics)
  {
    ViewDiagnostics(viewLifetime, updatedDiagnostics, true);

    // Each grouping signal re-applies this same batch, but only to references still marked false,
    // until viewLifetime ends.
    myGroupingEvent.Outgoing.Advise(viewLifetime, _ => { ViewDiagnostics(viewLifetime, updatedDiagnostics, false); });
  }

  private void ViewDiagnostics(Lifetime viewLifetime,
    IReadOnlyList<IRoslynDiagnosticsTrackerFacade.UpdatedDiagnostic> updatedDiagnostics, bool updateAlreadyExpanded)
  {
    myShellLocks.QueueReadLock(viewLifetime, nameof(RoslynAnalyzersAppender), () =>
    {
      var keys = new List<RoslynAnalyzerReference>();
      foreach (var (reference, isExpanded) in myReferenceToIsExpanded)
      {
        // Example: on a grouping pass a reference marked true is skipped, while one marked false
        // gets the diagnostics, has ExpandCompleted called and is flagged true.
        if (isExpanded && !updateAlreadyExpanded)
          continue;

        foreach (var (project, targetFrameworkId, analyzerReference, diagnostics) in updatedDiagnostics)
          UpdateDiagnostics(reference, project, targetFrameworkId, analyzerReference, diagnostics);

        if (isExpanded)
          continue;

        myProjectModelViewHost.ExpandCompleted(reference);
        keys.Add(reference);
      }

      // Flags are written after the loop, so the dictionary is not changed while it is being
      // enumerated.
      foreach (var key in keys)
        myReferenceToIsExpanded[key] = true;
    });
  }

  private void UpdateDiagnostics(RoslynAnalyzerReference expandedReference, IProject project,
    TargetFrameworkId tfm,
    RdAnalyzerReference analyzerReference, IReadOnlyList<RoslynDiagnostic> diagnostics)
  {
    // Diagnostics are placed per project and target framework, so the analyzers folder for that
    // pair must be in the view.
    if (!TryGetAnalyzerReferences(project, tfm, out var analyzerReferences))
    {
      myLogger.Warn($"Unable to find analyzer references for {project.Name}/{tfm.Name}");
      return;
    }

    // Only the reference matching this update's analyzer path, and only if it is the very
    // reference being processed, gets the diagnostics; every other tracked reference ignores this
    // update.
    if (!TryFindParent(project, tfm, analyzerReference.Path, analyzerReferences, out var reference))
      return;

    if (!ReferenceEquals(reference, expandedReference))
      return;

    var (diagnosticIdsSet, items) = Prepare(project, tfm, diagnostics);
    using (myProjectModelViewHost.CreateBatchCookie())
    {
      // Cleanup runs even when nothing is new, so children whose id no longer appears in the
      // update are still removed.
      CleanupCurrent(reference, diagnosticIdsSet);
      if (items == null) //it means that there were no new items. Everything's up to date
        return;

      foreach (var item in items)
      {
        // Add returns false for a descriptor already held under its id, and that descriptor is not
        // added to the view a second time.
        if (!myDiagnosticIdMap.Add(item.DiagnosticId, item))
          myLogger.Trace($"Diagnostic item already added: {item.DiagnosticId}");
        else 
          myProjectModelViewHost.AddItem(item, reference);
      }
    }
  }

  private bool TryFindParent(IProject project, TargetFrameworkId tfm, string analyzerReference,
    IEnumerable<RoslynAnalyzerReference> analyzerReferences,
    [NotNullWhen(true)] out RoslynAnalyzerReference? parent)
  {
    // i counts the references checked before a match, or all of them on failure, for the warning.
    var i = 0;
    parent = null;

    // Frontend supplies only file names (full name with ext), when backend supplies (assemblyname) or (assemblyname + .dll)
    var name = Path.GetFileNameWithoutExtension(analyzerReference);
    // Example: a path ending in MyAnalyzer.dll reduces to MyAnalyzer, which must equal the
    // reference Name exactly; the first match wins.
    foreach (var value in analyzerReferences)
    {
      if (value.Name == name)
      {
        parent = value;
        break;
      }

      i++;
    }

    if (parent == null)
    {
      myLogger.Warn($"Analyzer reference {analyzerReference} not found for {project.Name} {tfm.Name} in {i} list");
      return false;
    }

    return true;
  }

  //Get previously added descriptors and register new diagnostics ids
  private (HashSet<string> diagnosticIdsSet, List<RoslynAnalyzerDiagnosticDescriptor>? newItems) Prepare(
    IProject project, TargetFrameworkId tfm, IReadOnlyList<RoslynDiagnostic> diagnostics)
  {
    // Duplicate ids collapse here; the set later tells CleanupCurrent which existing children to
    // keep.
    var diagnosticIdsSet = new HashSet<string>(diagnostics.Count);
    List<RoslynAnalyzerDiagnosticDescriptor>? newItems = null;
    foreach (var diagnostic in diagnostics)
    {
      diagnosticIdsSet.Add(diagnostic.Descriptor.DiagnosticDescriptorId);
      // A fresh descriptor is built for each diagnostic and checked against those stored under its
      // id, so newness depends on descriptor equality. Example: if the map holds an equal
      // descriptor for id A, diagnostics A and B give the set {A, B} and new items [B]; with
      // nothing new, the list stays null.
      var alreadyAdded = myDiagnosticIdMap[diagnostic.Descriptor.DiagnosticDescriptorId];

      var descriptor = new RoslynAnalyzerDiagnosticDescriptor(myRoslynSettingsService, diagnostic, project, tfm);
      if (!alreadyAdded.Contains(descriptor))
      {
        newItems ??= new List<RoslynAnalyzerDiagnosticDescriptor>(1);
        newItems.Add(descriptor);
      }
    }

    return (diagnosticIdsSet, newItems);
  }

  private void CleanupCurrent(RoslynAnalyzerReference parent, HashSet<string> diagnosticIdsSet)
  {
    // Only descriptor children are checked; one whose id is missing from the set is removed from
    // both the view and the map.
    var existing = myProjectModelViewHost.GetChildrenItems(parent).OfType<RoslynAnalyzerDiagnosticDescriptor>();
    foreach (var item in existing)
    {
      if (!diagnosticIdsSet.Contains(item.DiagnosticId))
      {
        myProjectModelViewHost.RemoveItemIfExists(item);
        myDiagnosticIdMap.Remove(item.DiagnosticId, item);
      }
    }
  }

  private bool TryGetAnalyzerReferences(IProject project, TargetFrameworkId targetFrameworkId,
    [NotNullWhen(true)] out IEnumerable<RoslynAnalyzerReference>? analyzerReferences)
  {
    // Fails when the project has no reference manager, when the framework has no analyzers folder
    // mark (without a warning), or when that mark is not in the view.
    analyzerReferences = null;
    var projectReferenceFolderManager = myProjectReferencesAppender.GetManager(project);
    if (projectReferenceFolderManager == null)
    {
      myLogger.WhenWarn()
        ?.Warn($"Add analyzer: project reference manager not found for {project.Name} {project.Guid}");
      return false;
    }

    var folderMark =
      projectReferenceFolderManager.GetFolderMark(targetFrameworkId, MarkType.Analyzers);
    if (folderMark == null)
      return false;

    if (!myProjectModelViewHost.HasItem(folderMark))
    {
      myLogger.WhenWarn()
        ?.Warn($"Add analyzer: analyzers folder is not presented in project model {project.Name} {project.Guid}");
      return false;
    }

    var childrenItems = myProjectModelViewHost.GetChildrenItems(folderMark);
    analyzerReferences = childrenItems.OfType<RoslynAnalyzerReference>();
    return true;
  }

  private void CleanAllAnalyzerReferences()
  {
    // The queued call can run after the solution has closed or while it is being opened, and in
    // those cases nothing is cleared.
    if (!mySolution.IsValid())
      return;
    
    // after ExecuteOrQueue during solution opening
    if (mySolution is SolutionElement { IsBeingLoadedFromCache.Value: true } || !mySolution.IsValid())
      return;

    mySolution.Locks.AssertMainThread();
    myDiagnosticIdMap.Clear();

    using var _ = ReadLockCookie.Create();
    using (myProjectModelViewHost.CreateBatchCookie())
    {
      // Every project and target framework is visited; frameworks without an analyzers folder are
      // skipped, and all children of each analyzer reference are removed in one batch.
      foreach (var project in mySolution.GetAllProjects())
      foreach (var scope in project.GetAllTargetFrameworks())
      {
        if (!TryGetAnalyzerReferences(project, scope.FrameworkId, out var analyzerReferences))
          continue;

        foreach (var reference in analyzerReferences)
          foreach (var child in myProjectModelViewHost.GetChildrenItems(reference))
            myProjectModelViewHost.RemoveItemIfExists(child);
      }
    }
  }
}
