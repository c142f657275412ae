namespace JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation.Interface
{
  /// <summary>
  /// The presentation of a coverage workspace in a coverage view.
  /// </summary>
  public interface IWorkspacePresentation
  {
    T GetComponent<T>();
  }
}
