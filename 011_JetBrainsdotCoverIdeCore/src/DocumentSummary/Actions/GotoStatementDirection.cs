namespace JetBrains.dotCover.Ide.Core.DocumentSummary.Actions
{
  /// <summary>
  /// Which way from the caret a go-to-statement action looks.
  /// </summary>
  public enum GotoStatementDirection
  {
    Next,
    Previous,
  }
}
