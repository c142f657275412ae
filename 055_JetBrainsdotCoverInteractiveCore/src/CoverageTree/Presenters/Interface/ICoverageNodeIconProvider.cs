namespace JetBrains.dotCover.Interactive.Core.CoverageTree.Presenters.Interface
{
  using JetBrains.dotCover.Shared.CoverageTree;
  using JetBrains.UI.Icons;

  /// <summary>
  /// Implementations may be called from any thread, since the shown one is a thread-safe shell
  /// component.
  /// </summary>
  public interface ICoverageNodeIconProvider
  {
    /// <summary>
    /// Returns icon according to coverage node type and its combined properties (such as "internal" or "static").
    /// </summary>
    IconId GetIcon(CoverageNodeKind kind, CoverageNodeModifier modifier);
  }
}
