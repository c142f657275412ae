/*
 * Severity of a SQL project document problem, from Error through Message, plus Unknown.
 */
namespace Rider.SqlProj.Worker.Models;

public enum RdSqlProjDocumentProblemSeverity
{
  Error,
  Warning,
  Message,
  Unknown
}
