using System;
using System.Threading.Tasks;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.dotCover.Ide.Core.Highlighting.Model;
using JetBrains.dotCover.Model.Settings;
using JetBrains.dotCover.Workspace;
using JetBrains.dotCover.Workspace.Contract.UnitTesting;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.SolutionCoverage
{
  /// <summary>
  /// The workspace of the solution's coverage: made with the first coverage snapshot of a test run
  /// in the solution, it takes each snapshot that follows and lives as long as the solution. The
  /// controller is one of its components, which marks it as the solution's coverage, and so is the
  /// engine's configurator of its coverage tree by tests. Its snapshots are highlighted as the
  /// editor's setting says.
  /// </summary>
  [SolutionComponent]
  public class SolutionCoverageWorkspaceController : ISolutionCoverageWorkspaceController
  {
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myShellLocks;
    private readonly IWorkspacesRegistry myWorkspacesRegistry;
    private readonly JetBrains.DataFlow.IProperty<bool> myHighlightingEnabled;
    private ClientCore.Workspaces.Model.Workspace myWorkspace;

    public SolutionCoverageWorkspaceController(Lifetime lifetime, IShellLocks shellLocks, IWorkspacesRegistry workspacesRegistry, ISettingsStore settingsStore)
    {
      myHighlightingEnabled = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide).GetValueProperty(lifetime, (EditorSettingsKey s) => s.HighlightingEnabled);
      myLifetime = lifetime;
      myShellLocks = shellLocks;
      myWorkspacesRegistry = workspacesRegistry;
    }

    public ISignal<IWorkspace> BoundToWorkspace { get; } = new Signal<IWorkspace>();

    public bool TryExecuteWithWorkspace(Action<IWorkspace> action)
    {
      var workspace = myWorkspace;
      if (workspace == null) return false;
      action(workspace);
      return true;
    }

    public Task<T> TryExecuteWithWorkspace<T>(Func<IWorkspace, Task<T>> function)
    {
      var workspace = myWorkspace;
      return workspace == null ? Task.FromResult(default(T)) : function(workspace);
    }

    /// <summary>
    /// Adds the snapshot of a test run to the workspace, on the main thread; the first one makes
    /// the workspace and binds the controller to it.
    /// </summary>
    public void AddSnapshot(FileSystemPath indexFile)
    {
      myShellLocks.ExecuteOrQueue(myLifetime, "SolutionCoverageWorkspaceController.AddSnapshot", () =>
      {
        var bound = myWorkspace == null;
        if (bound) myWorkspace = new ClientCore.Workspaces.Model.Workspace(myLifetime, new WorkspaceId(Guid.NewGuid().ToString("N")), this, new UnitTestsCoverageTreeConfigurator());
        myWorkspace.AddSnapshot(indexFile, new SnapshotHighlightingState(myHighlightingEnabled));
        if (!bound) return;
        myWorkspacesRegistry.Register(myWorkspace);
        BoundToWorkspace.Fire(myWorkspace);
      });
    }
  }
}
