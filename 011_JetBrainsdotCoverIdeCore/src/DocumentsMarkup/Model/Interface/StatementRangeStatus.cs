namespace JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.Interface
{
  /// <summary>
  /// Whether a statement's range in the document is the one its coverage was measured for.
  /// </summary>
  public enum StatementRangeStatus
  {
    Normal,
  }
}
