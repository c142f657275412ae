/*
 * Converts a SqlProjectProblem into the backend protocol's problem types. A problem whose
 * ElementName is a valid path becomes a document problem carrying that path with line and column.
 * Every other problem becomes a non-document problem with only message, error code and severity,
 * so its location is dropped. Severity is mapped one to one, and any unknown value throws.
 */
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Model.Problems;
using Backend = JetBrains.Rider.Sqlproj.Worker.Backend.Generated;

namespace Rider.Sqlproj.Worker.Projects.Rd.Translators;

public static class ErrorsTranslatorForBackend
{
    public static Backend.RdSqlProjProblem ToRdProblemBackend(this SqlProjectProblem problem)
    {
        // Example: a null ElementName, or one that fails IsValidPath, takes the non-document
        // branch and loses line and column.
        return problem.ElementName is { } documentPath && documentPath.IsValidPath()
            ? problem.ToRdDocumentProblem(documentPath)
            : problem.ToRdNonDocumentProblem();
    }

    private static Backend.RdSqlProjDocumentProblem ToRdDocumentProblem(this SqlProjectProblem problem, string document)
    {
        return new Backend.RdSqlProjDocumentProblem(
            document,
            problem.Line,
            problem.Column,
            problem.Message,
            problem.ErrorCode,
            problem.Severity.ToRd()
        );
    }

    private static Backend.RdSqlProjNonDocumentProblem ToRdNonDocumentProblem(this SqlProjectProblem problem)
    {
        return new Backend.RdSqlProjNonDocumentProblem(
            problem.Message,
            problem.ErrorCode,
            problem.Severity.ToRd()
        );
    }

    /// <summary>
    /// Maps each of the three known severities to the backend enum member of the same name;
    /// anything else throws ArgumentOutOfRangeException.
    /// </summary>
    private static Backend.RdSqlProjDocumentProblemSeverity ToRd(this SqlProjectProblemSeverity severity)
    {
        return severity switch
        {
            SqlProjectProblemSeverity.Error => Backend.RdSqlProjDocumentProblemSeverity.Error,
            SqlProjectProblemSeverity.Warning => Backend.RdSqlProjDocumentProblemSeverity.Warning,
            SqlProjectProblemSeverity.Message => Backend.RdSqlProjDocumentProblemSeverity.Message,
            _ => throw new ArgumentOutOfRangeException(nameof(severity), severity, null)
        };
    }
}
