namespace JetBrains.dotCover.Ide.Core.Highlighting.Model.Interface
{
  /// <summary>
  /// How the editor shows coverage: statement backgrounds only (no line markers), or line markers
  /// only (no statement backgrounds).
  /// </summary>
  public enum HighlightingMode
  {
    HighlightersOnly,
    LineBoomarksOnly,
  }
}
