/*
 * Builds the settings for a schema compare session: defaults when no file is given, or values read
 * from a schema compare file. A file is parsed twice. ScmpFile reads it to reject Visual Studio
 * files and to get the connection string of a database side. The DacFx SchemaComparison class
 * reads it for the options, the endpoints and both exclusion lists. Any failure while reading a
 * file becomes a failed result instead of an exception.
 */
using JetBrains.Core;
using JetBrains.Util;
using Microsoft.SqlServer.Dac.Compare;
using Rider.Sqlproj.Worker.Options;
using Rider.Sqlproj.Worker.Projects;
using Rider.Sqlproj.Worker.Projects.Lock;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;
using Rider.Sqlproj.Worker.SchemaCompare.Scmp;

namespace Rider.Sqlproj.Worker.SchemaCompare.Session.Parameters;

internal class SchemaCompareParametersFactory
{
    private readonly ProjectsStorage projectsStorage;
    private readonly SqlProjectModelLock projectModelLock;

    public SchemaCompareParametersFactory(
        ProjectsStorage projectsStorage,
        SqlProjectModelLock projectModelLock)
    {
        this.projectsStorage = projectsStorage;
        this.projectModelLock = projectModelLock;
    }

    public Result<SchemaComparisonParameters> Create(string? pathToScmpFile)
    {
        if (pathToScmpFile == null) return Result.Success(CreateDefault());
        return CreateFromScmpFile(pathToScmpFile);
    }

    public Result<SchemaComparisonParameters> CreateFromScmpFile(string pathToScmpFile)
    {
        try
        {
            var scmpFile = ScmpFile.Create(pathToScmpFile);
            // This check runs before the DacFx object is built, so Visual Studio files get this
            // specific message instead of the generic one below.
            if (scmpFile.IsFromVisualStudio())
                return Result.Fail("Schema comparison files created in Visual Studio are not supported.");

            var source = new SchemaComparison(pathToScmpFile);
            var result = new SchemaComparisonParameters(
                DeploymentOptions.CreateFrom(source.Options),
                GetSource(scmpFile, source),
                GetTarget(scmpFile, source),
                source.ExcludedSourceObjects,
                source.ExcludedTargetObjects,
                projectsStorage,
                projectModelLock);

            return Result.Success(result);
        }
        catch (Exception)
        {
            // Any exception ends here and becomes a failed result, whether it comes from loading
            // the XML, from the DacFx constructor or from a participant cast.
            return Result.Fail("Failed to not open schema compare file. Make sure the file is not corrupted");
        }
    }

    public SchemaComparisonParameters CreateDefault()
    {
        return new SchemaComparisonParameters(
            DeploymentOptions.CreateDefaultForCompare(),
            null,
            null,
            Array.Empty<SchemaComparisonExcludedObjectId>(),
            Array.Empty<SchemaComparisonExcludedObjectId>(),
            projectsStorage,
            projectModelLock);
    }

    private SchemaCompareParticipant? GetSource(ScmpFile scmpFile, SchemaComparison schemaComparison)
    {
        return GetParticipant(schemaComparison.Source, scmpFile.GetSourceParticipant());
    }

    private SchemaCompareParticipant? GetTarget(ScmpFile scmpFile, SchemaComparison schemaComparison)
    {
        return GetParticipant(schemaComparison.Target, scmpFile.GetTargetParticipant());
    }

    private SchemaCompareParticipant? GetParticipant(SchemaCompareEndpoint endpoint,
        ISchemaCompareParticipantFromScmp? participantFromScmp)
    {
        // Dacpac and project sides come from the DacFx endpoint, but a database side takes its
        // connection string from the scmp XML. If the XML has no provider for that side, an empty
        // string is used; if the provider is another kind, AsDatabaseParticipant throws. Unknown
        // endpoint types and a null endpoint give null.
        return endpoint switch
        {
            SchemaCompareDacpacEndpoint dacpac =>
                new DacpacSchemaCompareParticipant(dacpac.FilePath),
            SchemaCompareProjectEndpoint project =>
                new ProjectSchemaCompareParticipant(project.ProjectFilePath),
            SchemaCompareDatabaseEndpoint =>
                new DatabaseSchemaCompareParticipant(participantFromScmp?.AsDatabaseParticipant().ConnectionString ?? string.Empty, null),
            _ => null
        };
    }
}
