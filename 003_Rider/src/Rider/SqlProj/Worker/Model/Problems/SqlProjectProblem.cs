/*
 * Holds one diagnostic, set once at creation: a code, an optional position and element, the
 * message text and a severity.
 */
namespace Rider.Sqlproj.Worker.Model.Problems;

public class SqlProjectProblem
{
  public int ErrorCode { get; init; }
  public int? Line { get; init; }
  public int? Column { get; init; }
  public string? Prefix { get; init; }
  public required string Message { get; init; }
  public string? ElementName { get; init; }
  public string? ElementType { get; init; }
  public SqlProjectProblemSeverity Severity { get; init; }
}
