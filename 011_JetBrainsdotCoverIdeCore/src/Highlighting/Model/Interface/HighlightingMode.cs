namespace JetBrains.dotCover.Ide.Core.Highlighting.Model.Interface
{
  /// <summary>
  /// How the editor shows coverage: line markers only (no statement backgrounds), or statement
  /// backgrounds only (no line markers).
  /// </summary>
  public enum HighlightingMode
  {
    HighlightersOnly,
    LineBoomarksOnly,
  }
}
