namespace JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.Interface.UnitTesting
{
  /// <summary>
  /// The coverage of a statement by tests: how many cover it, failed or are outdated.
  /// </summary>
  public interface IUnitTestsCoverageDetails
  {
    bool IsCovered { get; }
    int TotalTestsCount { get; }
    int FailedTestsCount { get; }
    int OutdatedTestsCount { get; }
    bool Outdated { get; }
  }
}
