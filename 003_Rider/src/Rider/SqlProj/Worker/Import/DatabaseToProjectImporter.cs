/*
 * Starts an update of a SQL project from a live database by running a schema comparison. Import
 * builds a database participant and a project participant, fills default compare parameters and
 * asks the operations factory for an update-project-from-database operation. It then hands that
 * operation to the runner without waiting.
 */
using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac;
using Rider.Sqlproj.Worker.Operations;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Operations.Update;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;
using Rider.Sqlproj.Worker.SchemaCompare.Session.Parameters;

namespace Rider.Sqlproj.Worker.Import;

internal class DatabaseToProjectImporter
{
    private OperationsFactory _operationsFactory;
    private SchemaCompareParametersFactory _parametersFactory;
    private OperationsRunner _operationsRunner;

    public DatabaseToProjectImporter(
        OperationsFactory operationsFactory,
        SchemaCompareParametersFactory parametersFactory,
        OperationsRunner operationsRunner)
    {
        _operationsFactory = operationsFactory;
        _parametersFactory = parametersFactory;
        _operationsRunner = operationsRunner;
    }
    
    public void Import(Lifetime lifetime, string pathToProject, string connectionString, string databaseName, DacExtractTarget extractMode)
    {
        var databaseParticipant = new DatabaseSchemaCompareParticipant(connectionString, databaseName);
        var projectParticipant = new ProjectSchemaCompareParticipant(pathToProject);
        
        var parameters = _parametersFactory.CreateDefault();
        // Direction matters here: the database is the source and the project is the target, so
        // differences are applied to the project.
        parameters.SetSource(databaseParticipant);
        parameters.SetTarget(projectParticipant);
        
        var operation = _operationsFactory.CreateUpdateProjectFromDatabase(lifetime, parameters, extractMode);
        // RunAndForget lets Import return before the update finishes, and no result or error comes
        // back to the caller.
        _operationsRunner.RunAndForget(operation);
    }
}
