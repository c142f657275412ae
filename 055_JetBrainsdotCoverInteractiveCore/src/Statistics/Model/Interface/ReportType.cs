namespace JetBrains.dotCover.Interactive.Core.Statistics.Model.Interface
{
  /// <summary>
  /// Defines the set of report types.
  /// </summary>
  public enum ReportType
  {
    Html,
    Json,
    Xml,
    DetailedXml,
    NDepend,
  }
}
