/*
 * Converts between worker-side schema compare types and the generated Rd protocol types in both
 * directions. Unknown enum values and unknown subtypes throw ArgumentOutOfRangeException rather
 * than mapping to a default.
 */
using System;
using System.Linq;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Microsoft.SqlServer.Dac.Compare;
using RdSchemaCompareUpdateType = JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdSchemaCompareUpdateType;
using SchemaUpdateAction = Microsoft.SqlServer.Dac.Compare.SchemaUpdateAction;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;
using Rider.Sqlproj.Worker.SchemaCompare.Tree;
using Rider.Sqlproj.Worker.Services;
using RdInclusionChangeResult = JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdInclusionChangeResult;

namespace Rider.Sqlproj.Worker.SchemaCompare.Rd;

public static class Translators
{
    /// <summary>
    /// Only Add, Delete and Change are mapped; any other SchemaUpdateAction throws.
    /// </summary>
    public static RdSchemaCompareUpdateType ToRd(this SchemaUpdateAction schemaUpdateType)
    {
        return schemaUpdateType switch
        {
            SchemaUpdateAction.Add => RdSchemaCompareUpdateType.Add,
            SchemaUpdateAction.Delete => RdSchemaCompareUpdateType.Delete,
            SchemaUpdateAction.Change => RdSchemaCompareUpdateType.Change,
            _ => throw new ArgumentOutOfRangeException(nameof(schemaUpdateType), schemaUpdateType, null)
        };
    }

    public static RdInclusionChangeResult ToRd(this InclusionOperationResult result)
    {
        // Each blocking dependency is reported by name. Differences where neither object yields a
        // name are dropped, so the list can be shorter than BlockingDependencies.
        var dependencies = result.BlockingDependencies
            .Select(GetDifferenceName)
            .Where(x => x != null).ToList();
        return new RdInclusionChangeResult(result.Success, dependencies);
    }

    /// <summary>
    /// Tuple order matters: the first element becomes the increment script and the second the
    /// declared script.
    /// </summary>
    public static RdSchemaCompareNodeDefinitionScripts ToRd(this (string increment, string declared) scripts)
    {
        return new RdSchemaCompareNodeDefinitionScripts(scripts.increment, scripts.declared);
    }

    /// <summary>
    /// Project requests map by project path, dacpac requests by file path and database requests by
    /// connection string; any other request subtype throws.
    /// </summary>
    public static SchemaCompareParticipant FromRd(this RdSetSchemaCompareParticipantRequest request)
    {
        return request switch
        {
            RdSetSchemaCompareParticipantForProjectRequest projectRequest => new ProjectSchemaCompareParticipant(
                projectRequest.ProjectPath),
            RdSetSchemaCompareParticipantForDacpacRequest dacpacRequest => new DacpacSchemaCompareParticipant(
                dacpacRequest.Path),
            RdSetSchemaCompareParticipantForDatabaseRequest databaseRequest => new DatabaseSchemaCompareParticipant(
                databaseRequest.ConnectionString),
            _ => throw new ArgumentOutOfRangeException(nameof(request), request, null)
        };
    }

    /// <summary>
    /// Null maps to null, so an unset Source or Target can reach the frontend. Database
    /// participants send the parsed connection string with DatabaseName, the others a path with
    /// Name.
    /// </summary>
    public static RdSchemaCompareParticipant? ToRd(this SchemaCompareParticipant? participant)
    {
        return participant switch
        {
            ProjectSchemaCompareParticipant projectSchemaCompareParticipant => new
                RdSchemaCompareParticipantForProject(projectSchemaCompareParticipant.PathToProject,
                    projectSchemaCompareParticipant.Name),
            DatabaseSchemaCompareParticipant databaseSchemaCompareParticipant => new
                RdSchemaCompareParticipantForDatabase(
                    ConnectionStringParser.Parse(databaseSchemaCompareParticipant
                        .ConnectionString), databaseSchemaCompareParticipant.DatabaseName),
            DacpacSchemaCompareParticipant dacpacSchemaCompareParticipant => new
                RdSchemaCompareParticipantForDacpac(
                    dacpacSchemaCompareParticipant.DacpacFilePath, dacpacSchemaCompareParticipant.Name),
            null => null,
            _ => throw new ArgumentOutOfRangeException(nameof(participant), participant, null)
        };
    }

    /// <summary>
    /// Prefers the source object's name and falls back to the target's. For example, a difference
    /// whose SourceObject is null is named after its TargetObject, and the result is null when both
    /// are absent.
    /// </summary>
    internal static string? GetDifferenceName(SchemaDifference difference)
    {
        return (difference.SourceObject?.Name ?? difference.TargetObject?.Name)?.ToString();
    }
}
