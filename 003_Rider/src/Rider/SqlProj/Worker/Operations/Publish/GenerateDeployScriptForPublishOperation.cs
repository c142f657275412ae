/*
 * Builds the project as a child operation, then passes the dacpac path it returns to a child that
 * generates the script, and returns that script text. Both children run under this operation's
 * lifetime.
 */
using JetBrains.Core;
using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Projects;

namespace Rider.Sqlproj.Worker.Operations.Publish;

public class GenerateDeployScriptForPublishOperation(Lifetime operationLifetime, SqlProject project, DacProfile profile) : IOperation<string>
{
  public string Name => $"Generating deployment script";

  public Lifetime Lifetime { get; } = operationLifetime;

  public async Task<string> Execute(IOperationContext context)
  {
    var operationsFactory = context.OperationsFactory;
    var buildProjectOperation = operationsFactory.CreateBuildProject(Lifetime, project);
    var dacpacPath = await context.RunChild(buildProjectOperation);
    // An invalid path stops the operation here with OperationFailedException, before the script
    // child is created.
    if (!dacpacPath.IsValidPath())
      throw new OperationFailedException("Failed to find a .dacpac file for a project. SqlTargetPath is invalid");
    var deploymentScriptOperation = operationsFactory.CreateGenerateDeploymentScript(Lifetime, profile, dacpacPath);
    return await context.RunChild(deploymentScriptOperation);
  }
}
