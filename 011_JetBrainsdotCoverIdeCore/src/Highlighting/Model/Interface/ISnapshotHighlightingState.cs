using JetBrains.DataFlow;

namespace JetBrains.dotCover.Ide.Core.Highlighting.Model.Interface
{
  /// <summary>
  /// Whether the coverage of opened snapshots is highlighted in the editor.
  /// </summary>
  public interface ISnapshotHighlightingState
  {
    IProperty<bool> HighlightingEnabled { get; }
  }
}
