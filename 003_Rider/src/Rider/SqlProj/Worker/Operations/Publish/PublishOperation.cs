/*
 * Publishes a project by building it as a child operation and then deploying the resulting dacpac
 * as a second child. Both children share this operation's lifetime.
 */
using JetBrains.Core;
using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Projects;

namespace Rider.Sqlproj.Worker.Operations.Publish;

public class PublishOperation(Lifetime operationLifetime, SqlProject project, DacProfile profile) : IOperation<Unit>
{
  public string Name => $"Publishing {project.ProjectFilePath.NameWithoutExtension} to {profile.TargetDatabaseName}";

  public Lifetime Lifetime { get; } = operationLifetime;

  public async Task<Unit> Execute(IOperationContext context)
  {
    var operationsFactory = context.OperationsFactory;
    var buildProjectOperation = operationsFactory.CreateBuildProject(Lifetime, project);
    // If the build child throws, the await passes the exception on and the deploy child is never
    // created.
    var path = await context.RunChild(buildProjectOperation);
    var deployToDatabaseOperation = operationsFactory.CreateDeployToDatabase(Lifetime, profile, path);
    return await context.RunChild(deployToDatabaseOperation);
  }
}
