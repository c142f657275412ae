/*
 * Deploys a built dacpac to the database named in a publish profile. Execute copies the dacpac's
 * whole directory into a new temp subdirectory and loads the package from that copy. It passes
 * each DacServices message to the operation log with a matching output kind. The deployment runs
 * synchronously, is cancelled through the operation lifetime, and returns an already completed
 * task.
 */
using JetBrains.Core;
using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Utils;

namespace Rider.Sqlproj.Worker.Operations.Publish;

public class DeployToDatabaseOperation(Lifetime operationLifetime, DacProfile profile, string pathToDacpac) : IOperation<Unit>
{
  public string Name => $"Deploying {Path.GetFileName(pathToDacpac)} to {profile.TargetDatabaseName}";

  public Lifetime Lifetime { get; } = operationLifetime;

  public Task<Unit> Execute(IOperationContext context)
  {
    // The whole directory is copied, not just the file, so the files beside the dacpac go with it
    // to the temp location.
    var filePath = MoveBuildOutputToTempDir(pathToDacpac);
    var dacServices = new DacServices(profile.TargetConnectionString);
    var dacPackage = DacPackage.Load(filePath);
    dacServices.Message += (_, args) => LogMessage(context, args.Message);
    // The true argument lets Deploy upgrade an existing database of that name instead of refusing
    // to deploy.
    dacServices.Deploy(dacPackage, profile.TargetDatabaseName, true, profile.DeployOptions, Lifetime.ToCancellationToken());
    return Task.FromResult(Unit.Instance);
  }

  private static void LogMessage(IOperationContext context, DacMessage message)
  {
    var kind = message.MessageType switch
    {
      DacMessageType.Message => OutputKind.Info,
      DacMessageType.Warning => OutputKind.Warning,
      DacMessageType.Error => OutputKind.Error,
      _ => throw new ArgumentOutOfRangeException($"Unknown message type: {message.MessageType.ToString()}")
    };

    context.Log(message.Message, kind);
  }

  private static string MoveBuildOutputToTempDir(string dacpacPath)
  {
    var directory = Path.GetDirectoryName(dacpacPath);
    // GetDirectoryName returns null for a root path, which is reported as a missing dacpac
    // directory.
    if (directory == null)
      throw new DirectoryNotFoundException("Could not find the dacpac directory");
    var source = new DirectoryInfo(directory);
    var dirInfo = Directory.CreateTempSubdirectory();
    source.Copy(dirInfo);
    return Path.Combine(dirInfo.FullName, Path.GetFileName(dacpacPath));
  }
}
