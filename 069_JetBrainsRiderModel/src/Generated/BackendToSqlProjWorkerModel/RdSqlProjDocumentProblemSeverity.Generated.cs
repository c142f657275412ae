/*
 * Severity levels of a SQL project document problem; Error is 0 and Hint is 3.
 */
namespace JetBrains.Rider.Model.BackendToSqlProjWorkerModel;

public enum RdSqlProjDocumentProblemSeverity
{
  Error,
  Warn,
  Info,
  Hint
}
