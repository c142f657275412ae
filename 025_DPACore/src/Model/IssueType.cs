namespace DPA.Core.Model
{
  /// <summary>
  /// The kinds of issues the analysis finds. The values are the ones of SuppressIssueType, which
  /// converts by plain casts.
  /// </summary>
  public enum IssueType
  {
    Closure = 1,
    Loh = 2,
    TopSoh = 3,
    SqlCommandCount = 4,
    SqlRecordCount = 5,
    SqlConnectionCount = 6,
    SqlCommandDuration = 7,
    AspControllerActionDuration = 8,
    AspHandlerDuration = 9,
    AspViewComponentDuration = 10
  }
}
