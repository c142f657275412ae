/*
 * Everything made here ends with the lifetime passed to CreatePresentation: the workspace
 * container, the subscription to the snapshot container and every snapshot presentation container
 * made under it. Components in a snapshot container resolve their dependencies through the
 * workspace container and, past it, the solution's.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.DataFlow;
using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.Presenters.Interface;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation.Interface;
using JetBrains.dotCover.Workspace;
using JetBrains.dotCover.Workspace.Contract.UnitTesting;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation
{
  /// <summary>
  /// Makes a workspace's presentation in the solution: a container beside the solution's that holds
  /// the workspace, its context values and the presentation of its snapshots, which is made anew,
  /// with the <see cref="SnapshotPresentationComponentAttribute"/> components, each time the
  /// workspace's snapshots change.
  /// </summary>
  [SolutionComponent]
  public class WorkspacePresentationFactory : IWorkspacePresentationFactory
  {
    private readonly ShellPartCatalogSet myCatalogSet;
    private readonly IComponentContainer mySolutionContainer;

    public WorkspacePresentationFactory(ShellPartCatalogSet catalogSet, IComponentContainer solutionContainer)
    {
      myCatalogSet = catalogSet;
      mySolutionContainer = solutionContainer;
    }

    public IWorkspacePresentation CreatePresentation(Lifetime lifetime, IWorkspace workspace, object[] values)
    {
      // Chaining to the solution container lets the workspace's components take solution
      // components as dependencies. The container's name carries the workspace id.
      var container = new ComponentContainer(lifetime, "WorkspacePresentation " + workspace.GetComponent<WorkspaceId>()).ChainTo(mySolutionContainer);
      var presentation = new Presentation(container);
      var provider = new SnapshotPresentationProvider();
      // Register returns the container, so these calls chain. The two context classes below give
      // the container's components the workspace and the caller's values.
      container.Register(presentation).Register(provider)
        .Register(new WorkspaceContext(workspace)).Register(new WorkspacePresentationContext(values));
      // The coverage tree of the workspace's snapshots, which the engine keeps.
      var treeConfigurator = workspace.TryGetComponent<IUnitTestsCoverageTreeConfigurator>();
      // Registered only when the workspace supplies one, so the container may lack it.
      if (treeConfigurator != null) container.Register(treeConfigurator);

      // The component types are listed once and reused for every snapshot container made below.
      var componentTypes = myCatalogSet.Configurations.ComponentTypes(typeof(SnapshotPresentationComponentAttribute)).ToList();
      workspace.SnapshotContainer.WhenNotNull(lifetime, (snapshotLifetime, snapshots) =>
      {
        // Each snapshot container lives for snapshotLifetime and chains to the workspace
        // container, so its components see the workspace, the values and the provider.
        provider.SnapshotPresentationContainer.Value = new ComponentContainer(snapshotLifetime, "SnapshotPresentation").ChainTo(container).RegisterTypes(componentTypes);
        // Clearing on termination keeps the property from pointing at a container whose lifetime
        // has ended.
        snapshotLifetime.OnTermination(() => provider.SnapshotPresentationContainer.Value = null);
      });
      return presentation;
    }

    private sealed class Presentation : IWorkspacePresentation
    {
      private readonly ComponentContainer myContainer;
      public Presentation(ComponentContainer container) => myContainer = container;
      public T GetComponent<T>() => myContainer.GetComponent<T>();
    }

    private sealed class SnapshotPresentationProvider : ISnapshotPresentationProvider
    {
      public IProperty<ComponentContainer> SnapshotPresentationContainer { get; } =
        new Property<ComponentContainer>("SnapshotPresentationProvider.SnapshotPresentationContainer");
    }

    private sealed class WorkspaceContext : IWorkspaceContext
    {
      public WorkspaceContext(IWorkspace workspace) => Workspace = workspace;
      public IWorkspace Workspace { get; }
    }

    private sealed class WorkspacePresentationContext : IWorkspacePresentationContext
    {
      private readonly IReadOnlyList<object> myValues;
      public WorkspacePresentationContext(IReadOnlyList<object> values) => myValues = values;
      /// <summary>
      /// Returns the first value of type T in the order given. When there is none, First throws
      /// InvalidOperationException.
      /// </summary>
      public T GetValue<T>() => myValues.OfType<T>().First();
    }
  }
}
