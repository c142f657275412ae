/*
 * Wraps one loaded SQL project for a publish dialog. TryCreate looks the project up under a read
 * lock and captures its SQLCMD variables along with fresh default publish options. The instance
 * methods turn PublishParameters into a DacProfile for script generation or deployment, or save it
 * as a profile file and register that file with the project. Operations are started through the
 * runner without being awaited, so these methods return before the work ends.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using Microsoft.SqlServer.Dac;
using Rider.Sqlproj.Worker.Operations;
using Rider.Sqlproj.Worker.Operations.Publish;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Options;
using Rider.Sqlproj.Worker.Projects;
using Rider.Sqlproj.Worker.Services;

namespace Rider.Sqlproj.Worker.Publish;

internal class PublishSession
{
  private readonly SqlProject _project;
  private readonly IProjectChangesApplier _applier;
  private readonly OperationsRunner _operationsRunner;
  private readonly OperationsFactory _operationsFactory;

  public PublishSession(
    SqlProject project,
    [NotNull] IReadOnlyDictionary<string, string> sqlCmdVariables,
    [NotNull] DeploymentOptions defaultDeploymentOptions,
    [NotNull] IProjectChangesApplier applier,
    [NotNull] OperationsRunner operationsRunner,
    [NotNull] OperationsFactory operationsFactory)
  {
    _project = project;
    _applier = applier;
    _operationsRunner = operationsRunner;
    _operationsFactory = operationsFactory;
    
    SqlCmdVariables = sqlCmdVariables;
    DefaultDeploymentOptions = defaultDeploymentOptions;
  }
  
  [NotNull]
  public IReadOnlyDictionary<string, string> SqlCmdVariables { get; }
  
  [NotNull]
  public DeploymentOptions DefaultDeploymentOptions { get; }
  
  [NotNull]
  public static Result<PublishSession> TryCreate(
    string projectPath,
    [NotNull] ProjectsStorage projectsStorage,
    [NotNull] OperationsRunner operationsRunner,
    [NotNull] OperationsFactory operationsFactory,
    [NotNull] IProjectChangesApplier applier,
    [NotNull] Projects.Lock.SqlProjectModelLock projectModelLock)
  {
    // The read lock is released when the method returns, so it spans both the project lookup and
    // the snapshot read.
    using var _ = projectModelLock.UsingReadLock();

    var project = projectsStorage.GetProject(projectPath);
    // A project not yet in storage yields a failed result rather than an exception. The host
    // passes that message on to the frontend.
    if (project == null)
      return Result.Fail("Project is not ready yet");
    
    var snapshot = project.GetSnapshot();
    
    return Result.Success(new PublishSession(
      project: project,
      sqlCmdVariables: snapshot.Variables,
      defaultDeploymentOptions: DeploymentOptions.CreateDefaultForPublish(),
      applier: applier,
      operationsRunner: operationsRunner,
      operationsFactory: operationsFactory
      ));
  }

  public PublishProfile LoadPublishProfile(string path)
  {
    return PublishProfile.LoadFrom(path);
  }

  public void SaveAsPublishProfile(Lifetime lifetime, string location, PublishParameters publishParameters)
  {
    var publishProfile = PublishProfile.FromPublishParameters(publishParameters, erasePassword: true);
    
    publishProfile.Save(location);

    // After the file is written, the project is told a file was added at that location. The
    // returned task is not awaited, so this method returns before the change is applied.
    _applier.ApplyChanges(
      lifetime: lifetime,
      projectGuid: _project.ProjectGuid,
      addedFiles: new List<string> { location },
      changedFiles: new List<string>(),
      deletedFiles: new List<string>()).NoAwait();
  }
  
  public void GenerateDeployScript(PublishParameters publishParameters)
  {
    // Unlike the save path, the full connection string is kept here. The operation gets
    // Lifetime.Eternal rather than a session lifetime.
    var deploymentOptions = PublishProfile.FromPublishParameters(publishParameters).ToDacProfile();
    var operation = _operationsFactory.CreateGenerateDeployScript(
        Lifetime.Eternal,
        _project,
        deploymentOptions);

    _operationsRunner.RunAndForget(operation, environment: publishParameters.OperationEnvironment);
  }

  public void Deploy(PublishParameters publishParameters)
  {
    var deploymentOptions = PublishProfile.FromPublishParameters(publishParameters).ToDacProfile();
    var operation = _operationsFactory.CreatePublish(
        Lifetime.Eternal,
        _project,
        deploymentOptions);

    _operationsRunner.RunAndForget(operation, environment: publishParameters.OperationEnvironment);  
  }
}
