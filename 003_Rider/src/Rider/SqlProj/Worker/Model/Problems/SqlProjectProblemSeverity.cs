namespace Rider.Sqlproj.Worker.Model.Problems;

/// <summary>
/// Represents the severity level of a SQL project problem.
/// </summary>
public enum SqlProjectProblemSeverity
{
  /// <summary>
  /// The numbering runs opposite to the Rd severity enums, where Error is 0, so convert between
  /// them by name.
  /// </summary>
  Message = 0,
  Warning = 1,
  Error = 2
}
