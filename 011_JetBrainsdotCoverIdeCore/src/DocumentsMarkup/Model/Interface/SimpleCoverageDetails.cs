namespace JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.Interface
{
  /// <summary>
  /// Whether a statement is covered, with no tests' details.
  /// </summary>
  public sealed record SimpleCoverageDetails(bool IsCovered);
}
