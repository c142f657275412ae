using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.Lifetimes;

namespace JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation.Interface
{
  /// <summary>
  /// Makes the presentation of a coverage workspace.
  /// </summary>
  public interface IWorkspacePresentationFactory
  {
    /// <summary>
    /// The presentation lives as long as the lifetime; its components get the given objects as
    /// the values of their presentation context.
    /// </summary>
    IWorkspacePresentation CreatePresentation(Lifetime lifetime, IWorkspace workspace, object[] values);
  }
}
