using JetBrains.DataFlow;
using JetBrains.dotCover.Shared.LightContainer;
using JetBrains.Lifetimes;

namespace JetBrains.dotCover.ClientCore.Workspaces.Model.Interface
{
  /// <summary>
  /// A coverage workspace: the snapshots opened together, and the components that work on them.
  /// </summary>
  public interface IWorkspace
  {
    /// <summary>
    /// Ends when the workspace is closed.
    /// </summary>
    Lifetime Lifetime { get; }

    /// <summary>
    /// The components of the workspace's opened snapshots (the index files, an
    /// IReadOnlyList&lt;FileSystemPath&gt;, and the engine's components on them); null while it has none.
    /// </summary>
    IProperty<LightContainer> SnapshotContainer { get; }

    T GetComponent<T>();

    /// <summary>
    /// Null when the workspace holds no such component.
    /// </summary>
    T TryGetComponent<T>() where T : class;
  }
}
