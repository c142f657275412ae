/*
 * Converts a SqlProjectProblem into the frontend protocol's problem, tagged with the owning
 * project's GUID. Element name, line and column are always passed through, with no path check.
 */
using Rider.Sqlproj.Worker.Model.Problems;
using Frontend = JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;

namespace Rider.Sqlproj.Worker.Projects.Rd.Translators;

public static class ErrorsTranslatorForFrontend
{
    public static Frontend.RdSqlProjWorkerProblem ToRdProblemFrontend(this SqlProjectProblem problem, Guid projectGuid)
        => new Frontend.RdSqlProjectProblem(projectGuid, problem.Message, problem.ElementName, problem.ErrorCode, problem.Line, problem.Column, problem.Severity.ToRd());

    private static Frontend.RdSqlProjWorkerProblemSeverity ToRd(this SqlProjectProblemSeverity severity)
    {
        // Any severity other than the three known values throws ArgumentOutOfRangeException.
        return severity switch
        {
            SqlProjectProblemSeverity.Error => Frontend.RdSqlProjWorkerProblemSeverity.Error,
            SqlProjectProblemSeverity.Warning => Frontend.RdSqlProjWorkerProblemSeverity.Warning,
            SqlProjectProblemSeverity.Message => Frontend.RdSqlProjWorkerProblemSeverity.Message,
            _ => throw new ArgumentOutOfRangeException(nameof(severity), severity, null)
        };
    }
}
