/*
 * Generates the deployment SQL script for a dacpac against the profile's target database.
 * DacServices messages are forwarded to the operation log, with each kind chosen by ToOutputKind.
 * The work is synchronous, and the returned task is already complete.
 */
using JetBrains.Core;
using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Publish;
using Rider.Sqlproj.Worker.Utils;

namespace Rider.Sqlproj.Worker.Operations.Publish;

public class GenerateDeploymentScriptOperation(Lifetime lifetime, DacProfile profile, string pathToDacpac) : IOperation<string>
{
  public string Name => $"Generating deployment script";
  public Lifetime Lifetime { get; } = lifetime;

  public Task<string> Execute(IOperationContext context)
  {
    var dacServices = new DacServices(profile.TargetConnectionString);
    // The package is disposed when Execute returns, after GenerateDeployScript has finished, since
    // that call is synchronous.
    using var dacPackage = DacPackage.Load(pathToDacpac);
    dacServices.Message += (_, args) => LogMessage(context, args.Message);
    return Task.FromResult(dacServices.GenerateDeployScript(dacPackage, profile.TargetDatabaseName, profile.DeployOptions, Lifetime.ToCancellationToken()));
  }

  private static void LogMessage(IOperationContext context, DacMessage message)
  {
    context.Log(message.Message, message.MessageType.ToOutputKind());
  }
}
