namespace JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation.Interface
{
  /// <summary>
  /// The values that the host of a workspace's presentation hands to its components.
  /// </summary>
  public interface IWorkspacePresentationContext
  {
    T GetValue<T>();
  }
}
