namespace JetBrains.Rider.Backend.Features.TypeHierarchy
{
  public partial class RiderTypeHierarchyTree
  {
    /// <summary>
    /// The IDE's refresh of the hierarchy: after the documents are committed, every view is rebuilt
    /// from the descriptor as it stands.
    /// </summary>
    private void Refresh() => RefreshTree(() => { }, nameof(Refresh));
  }
}
