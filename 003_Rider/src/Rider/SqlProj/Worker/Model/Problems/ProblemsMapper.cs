/*
 * Converts DacFx model errors and model messages into the worker's own problem records. The two
 * public extension methods map whole sequences, and each item goes through a private per-type
 * converter. A severity or message type outside the three listed cases throws
 * ArgumentOutOfRangeException, but only when the mapped sequence is enumerated.
 */
using Microsoft.SqlServer.Dac;
using Microsoft.SqlServer.Dac.Model;

namespace Rider.Sqlproj.Worker.Model.Problems;

public static class ProblemsMapper
{
  /// <summary>
  /// Select is deferred, so each item is converted, and any severity exception is raised, only when
  /// the caller enumerates the result.
  /// </summary>
  public static IEnumerable<SqlProjectProblem> ToSqlProjectProblems(this IEnumerable<DacModelError> errors) => errors.Select(x => x.ToSqlProjectProblem());

  public static IEnumerable<SqlProjectProblem> ToSqlProjectProblems(this IEnumerable<DacModelMessage> messages) => messages.Select(x => x.ToSqlProjectProblem());

  private static SqlProjectProblem ToSqlProjectProblem(this DacModelError error) => new()
  {
    ErrorCode = error.ErrorCode,
    Line = error.Line,
    Column = error.Column,
    Prefix = error.Prefix,
    Message = error.Message,
    ElementName = error.SourceName,
    ElementType = error.SourceType,
    Severity = error.Severity.ToProblemSeverity()
  };

  /// <summary>
  /// A DacModelMessage gives no line, column or source name, so those stay null on the problem, and
  /// its Number becomes the ErrorCode.
  /// </summary>
  private static SqlProjectProblem ToSqlProjectProblem(this DacModelMessage message) => new()
  {
    ErrorCode = message.Number,
    Prefix = message.Prefix,
    Message = message.Message,
    ElementType = message.ElementType,
    Severity = message.MessageType.ToProblemSeverity()
  };

  /// <summary>
  /// Unknown is treated as a plain message instead of being rejected, so only values outside the
  /// three named cases throw.
  /// </summary>
  private static SqlProjectProblemSeverity ToProblemSeverity(this ModelErrorSeverity severity) => severity switch
  {
    ModelErrorSeverity.Unknown => SqlProjectProblemSeverity.Message,
    ModelErrorSeverity.Warning => SqlProjectProblemSeverity.Warning,
    ModelErrorSeverity.Error => SqlProjectProblemSeverity.Error,
    _ => throw new ArgumentOutOfRangeException($"Unknown severity: {severity.ToString()}")
  };

  private static SqlProjectProblemSeverity ToProblemSeverity(this DacMessageType messageType) => messageType switch
  {
    DacMessageType.Message => SqlProjectProblemSeverity.Message,
    DacMessageType.Warning => SqlProjectProblemSeverity.Warning,
    DacMessageType.Error => SqlProjectProblemSeverity.Error,
    _ => throw new ArgumentOutOfRangeException($"Unknown message type: {messageType.ToString()}")
  };
}
