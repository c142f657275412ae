using JetBrains.DataFlow;
using JetBrains.dotCover.Ide.Core.Highlighting.Model.Interface;

namespace JetBrains.dotCover.Ide.Core.Highlighting.Model
{
  /// <summary>
  /// The highlighting of opened snapshots' coverage, which follows the editor's setting.
  /// </summary>
  public class SnapshotHighlightingState : ISnapshotHighlightingState
  {
    public SnapshotHighlightingState(IProperty<bool> highlightingEnabled) => HighlightingEnabled = highlightingEnabled;

    public IProperty<bool> HighlightingEnabled { get; }
  }
}
