using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;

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
    /// The index files of the snapshots in the workspace; null while it has none.
    /// </summary>
    IProperty<IReadOnlyList<FileSystemPath>> SnapshotContainer { get; }

    T GetComponent<T>();

    /// <summary>
    /// Null when the workspace holds no such component.
    /// </summary>
    T TryGetComponent<T>() where T : class;
  }
}
