/*
 * Turns a schema error into an Rd problem for the IDE. An error that names a document becomes a
 * document problem with line and column; any other error becomes a project-level problem. An
 * override severity, when given, replaces the error's own severity.
 */
using JetBrains;
using Microsoft.Data.Tools.Schema;
using Rider.SqlProj.Worker.Models;

namespace Rider.SqlProj.Worker.Projects.Translators
{
  public static class DataSchemaErrorsTranslator
  {
    public static RdSqlProjProblem ToRdProblemBackend(this DataSchemaError error, ErrorSeverity? errorSeverityOverride)
    {
      // A null or empty document name gives a project-level problem.
      if (string.IsNullOrEmpty(error.Document))
        return ToRdNonDocumentProblem(error, errorSeverityOverride);
      else
        return ToRdDocumentProblem(error, errorSeverityOverride);
    }

    private static RdSqlProjDocumentProblem ToRdDocumentProblem(this DataSchemaError error, ErrorSeverity? errorSeverityOverride)
    {
      var document = error.Document;
      var text = error.Message;
      var errorCode = error.ErrorCode;
      return new RdSqlProjDocumentProblem(document, error.Line, error.Column, text, errorCode, errorSeverityOverride.HasValue ? errorSeverityOverride.Value.ToRd() : error.Severity.ToRd());
    }

    private static RdSqlProjNonDocumentProblem ToRdNonDocumentProblem(this DataSchemaError error, ErrorSeverity? errorSeverityOverride)
    {
      var text = error.Message;
      var errorCode = error.ErrorCode;
      return new RdSqlProjNonDocumentProblem(text, errorCode, errorSeverityOverride.HasValue ? errorSeverityOverride.Value.ToRd() : error.Severity.ToRd());
    }

    /// <summary>
    /// Unknown and Message both map to Message. Any value not listed here throws.
    /// </summary>
    private static RdSqlProjDocumentProblemSeverity ToRd(this ErrorSeverity severity )
    {
      switch (severity)
      {
        case ErrorSeverity.Error:
          return RdSqlProjDocumentProblemSeverity.Error;
        case ErrorSeverity.Warning:
          return RdSqlProjDocumentProblemSeverity.Warning;
        case ErrorSeverity.Unknown:
        case ErrorSeverity.Message:
          return RdSqlProjDocumentProblemSeverity.Message;
        default:
          throw new System.ArgumentOutOfRangeException(nameof(severity), severity, null);
      }
    }
  }
}
