/*
 * Checks when the recent snapshots list offers AnalyzeSnapshotWithAiAction and what the action
 * does when run. The action reaches a stub viewer through a pluggable component provider
 * registered in a component container. Each data context carries that container next to the
 * selected snapshots. Update's result says whether the action is offered, and Execute hands the
 * selected snapshot's index file path to the viewer.
 */
using System.Collections.Generic;
using System.IO;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.Extensibility.Pluggable.DynamicSingleton;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Common.SnapshotManagement.Actions;
using JetBrains.Common.Util.Shell.Pluggable.dotTrace;
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.DataFlow;
using JetBrains.DotTrace.Api.Viewer;
using JetBrains.DotTrace.Ide.Rider.Actions;
using JetBrains.Lifetimes;
using JetBrains.Profiler.ProfilingSessions.RecentSnapshots;
using JetBrains.Util;
using Xunit;

public class RecentSnapshotActionsTests
{
  // The list of recent snapshots offers to analyze one snapshot with AI where the profiler's viewer
  // can: a single selected snapshot whose index file is on disk, which the action hands the viewer.
  // Several snapshots, a deleted index file or a viewer without AI analysis get no offer.
  [Fact]
  public void AnalyzesOneExistingSnapshotWhereTheViewerCan()
  {
    using var definition = Lifetime.Define();
    var indexFile = FileSystemPath.Parse(Path.GetTempFileName());
    var viewer = new Viewer();
    var provider = new PluggableComponentProvider<IDotTracePluggableContainerManager, IDotTraceViewerApi>();
    provider.Component.Value = viewer;
    var container = new ComponentContainer(definition.Lifetime, "Test").Register(provider);
    // Builds a fresh context for each call, on application-wide state, with the container and the
    // given selection under the keys the action reads.
    IDataContext Context(params IRecentSnapshot[] selected) => DataContexts.Instance.CreateOnApplicationWideState(definition.Lifetime, new IDataRule[]
    {
      new DataRule<IComponentContainer>("Container", DataConstants.COMPONENT_CONTAINER, container),
      new DataRule<IReadOnlyList<IRecentSnapshot>>("Snapshots", RecentSnapshotActionBase.SELECTED_SNAPSHOTS, selected)
    });
    IExecutableAction action = new AnalyzeSnapshotWithAiAction();
    var snapshot = Snapshot(indexFile);

    // Two snapshots, here sharing one index file, and a viewer that is not yet available: no
    // offer.
    Assert.False(action.Update(Context(snapshot, Snapshot(indexFile)), new ActionPresentation(), () => false));
    // One snapshot, but the viewer still reports no AI analysis: no offer.
    Assert.False(action.Update(Context(snapshot), new ActionPresentation(), () => false));
    viewer.Available = true;
    Assert.True(action.Update(Context(snapshot), new ActionPresentation(), () => false));
    // The action passes the snapshot's index file path to the viewer, not the snapshot object.
    action.Execute(Context(snapshot), () => { });
    Assert.Equal(indexFile, Assert.Single(viewer.Analyzed));

    // Deleting the temporary index file withdraws the offer even though the viewer is available.
    File.Delete(indexFile.FullPath);
    Assert.False(action.Update(Context(snapshot), new ActionPresentation(), () => false));
  }

  /// <summary>
  /// A recent snapshot whose IndexFilePath property holds the given file.
  /// </summary>
  private static IRecentSnapshot Snapshot(FileSystemPath indexFile) =>
    new RecentSnapshot(() => new string[0]) { IndexFilePath = new Property<FileSystemPath>("IndexFilePath") { Value = indexFile } };

  // The profiler's viewer, whose pluggable container the backend does not load.
  private class Viewer : IDotTraceViewerApi
  {
    /// <summary>
    /// Available drives IsAiSnapshotAnalysisAvailable, and Analyzed records every path the viewer
    /// is asked to analyze; the other members do nothing.
    /// </summary>
    public bool Available;
    public readonly List<FileSystemPath> Analyzed = new();
    public IListEvents<ISnapshotControllerApi> Snapshots { get; } = new ListEvents<ISnapshotControllerApi>("Snapshots");
    public void OpenSnapshot(FileSystemPath path, string name) { }
    public void RequestAnalysis(FileSystemPath snapshotPath, string grazieUrl, IReadOnlyDictionary<string, string> grazieHeaders) { }
    public void DiscardAnalysis(FileSystemPath snapshotPath) { }
    public bool IsAiSnapshotAnalysisAvailable => Available;
    public void AnalyzeSnapshotWithAi(FileSystemPath snapshotPath) => Analyzed.Add(snapshotPath);
  }
}
