using System.Collections.Generic;
using JetBrains.Application.Components;
using JetBrains.DataFlow;
using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.dotCover.Interactive.Core.PresentationState.Model;
using JetBrains.dotCover.Shared.LightContainer;
using JetBrains.dotCover.Workspace;
using JetBrains.dotCover.Workspace.Contract.CoverageTree;
using JetBrains.dotCover.Workspace.Contract.CoverageTreeReverseCoverage;
using JetBrains.dotCover.Workspace.Contract.SolutionBasedCoverageTree;
using JetBrains.dotCover.Workspace.Contract.SourceCodeMapping;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.dotCover.ClientCore.Workspaces.Model
{
  /// <summary>
  /// A workspace whose components are its id and the objects it is made with, and whose snapshots
  /// are added one by one.
  /// </summary>
  public class Workspace : IWorkspace
  {
    private readonly ComponentContainer myContainer;

    public Workspace(Lifetime lifetime, WorkspaceId id, params object[] components)
    {
      Lifetime = lifetime;
      myContainer = new ComponentContainer(lifetime, "Workspace " + id);
      myContainer.Register(id);
      foreach (var component in components) myContainer.Register(component);
      SnapshotContainer = new Property<LightContainer>("Workspace.SnapshotContainer");
    }

    public Lifetime Lifetime { get; }
    public IProperty<LightContainer> SnapshotContainer { get; }

    public T GetComponent<T>() => myContainer.GetComponent<T>();
    public T TryGetComponent<T>() where T : class => myContainer.TryGetComponent<T>();

    /// <summary>
    /// The workspace's snapshots become the ones it had and this one, opened anew with the engine's
    /// components on them, the presentation's state and the components given.
    /// </summary>
    public void AddSnapshot(FileSystemPath indexFile, params object[] snapshotComponents)
    {
      var snapshots = new List<FileSystemPath>(SnapshotContainer.Value?.GetComponent<IReadOnlyList<FileSystemPath>>() ?? new List<FileSystemPath>()) { indexFile };
      var container = new LightContainer().Register(snapshots)
        .Register(new SourceCodeToCoverageTreeMapper(snapshots)).Register(new CoverageTreeReverseCoverageProvider())
        .Register(new CoverageTreeStructureProvider(snapshots)).Register(new SolutionBasedCoverageTreeConfigurator()).Register(new SnapshotPresentationState());
      foreach (var component in snapshotComponents) container.Register(component);
      SnapshotContainer.Value = container;
    }
  }
}
