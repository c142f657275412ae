namespace JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.Interface
{
  /// <summary>
  /// A statement with the details of its coverage.
  /// </summary>
  public class StatementCoverageInfo<TCoverageDetails>
  {
    public StatementCoverageInfo(StatementInfo statementInfo, TCoverageDetails coverageDetails)
    {
      StatementInfo = statementInfo;
      CoverageDetails = coverageDetails;
    }

    public StatementInfo StatementInfo { get; }
    public TCoverageDetails CoverageDetails { get; }
  }

  /// <summary>
  /// A statement with whether it is covered.
  /// </summary>
  public sealed class StatementCoverageInfo : StatementCoverageInfo<SimpleCoverageDetails>
  {
    public StatementCoverageInfo(StatementInfo statementInfo, SimpleCoverageDetails coverageDetails) : base(statementInfo, coverageDetails)
    {
    }
  }
}
