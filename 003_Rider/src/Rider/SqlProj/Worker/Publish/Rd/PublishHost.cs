/*
 * Connects the frontend's list of publish sessions to worker-side PublishSession objects and
 * converts between protocol and worker types. Once the worker is initialized, each session the
 * frontend adds is created from its project path. On success, the session's variables, default
 * options and request handlers are published to its protocol model. If creation fails or throws, a
 * failure message is set instead. RdExtensions holds the conversions: parameters coming in, and
 * profiles, options, output and statuses going out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Operations;
using Rider.Sqlproj.Worker.Operations.Rd;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Projects;
using Rider.Sqlproj.Worker.Projects.Lock;
using Rider.Sqlproj.Worker.Rd;
using Rider.Sqlproj.Worker.Services;
using Rider.Sqlproj.Worker.Startup;

namespace Rider.Sqlproj.Worker.Publish.Rd;

internal class PublishHost : IWorkerInitializedListener
{
  private readonly ProjectsStorage _projectsStorage;
  private readonly SqlProjectModelLock _projectModelLock;
  private readonly OperationsRunner _operationsRunner;
  private readonly IProjectChangesApplier _applier;
  private readonly OperationsFactory _operationsFactory;
  private readonly ILog _logger;

  public PublishHost(
      [NotNull] ProjectsStorage projectsStorage,
      [NotNull] SqlProjectModelLock projectModelLock,
      [NotNull] OperationsRunner runner,
      [NotNull] IProjectChangesApplier applier,
      [NotNull] OperationsFactory operationsFactory)
  {
    _projectsStorage = projectsStorage;
    _projectModelLock = projectModelLock;
    _operationsRunner = runner;
    _applier = applier;
    _operationsFactory = operationsFactory;
    _logger = Log.GetLog<PublishHost>();
  }

  public void WorkerInitialized(RdModels rdModels)
  {
    rdModels.Frontend.InvokeOrQueue(() =>
    {
      // View calls BeginPublishSession for each session in the list, both existing and added
      // later. It passes a lifetime that ends when that entry goes away.
      rdModels.Frontend.Model.PublishSessions.View(rdModels.Frontend.Lifetime, BeginPublishSession);
    });
  }

  private void BeginPublishSession(Lifetime sessionLifetime, int index, RdPublishSession rdSession)
  {
    // Any exception from creation or setup is logged and reported as a failed initialization, so
    // the frontend still gets a result when setup throws.
    try
    {
      var result = PublishSession.TryCreate(rdSession.ProjectFilePath, _projectsStorage, _operationsRunner,
        _operationsFactory, _applier, _projectModelLock);

      if (result.Succeed)
      {
        // Handlers are attached before success is signalled. By the time the frontend sees
        // success, the calls it can make are already handled.
        InitializeRdSession(sessionLifetime, rdSession, result.Unwrap());
        
        rdSession.InitializationResult.SetValue(new RdSessionInitializationSuccess());
      }
      else
      {
        rdSession.InitializationResult.SetValue(new RdSessionInitializationFailed(result.FailMessage));
      }
    }
    catch (Exception e)
    {
      _logger.Error(e, "Error during publish session creation");
      rdSession.InitializationResult.SetValue(new RdSessionInitializationFailed(e.Message));
    }
  }

  private static void InitializeRdSession(Lifetime sessionLifetime, RdPublishSession rdPublishSession, PublishSession session)
  {
    // These values are set once, from the snapshot taken in TryCreate; later project edits do not
    // refresh them here.
    rdPublishSession.VariablesInProject.SetValue(session.SqlCmdVariables.ToRdVariables());
    
    rdPublishSession.DefaultOptions.SetValue(session.DefaultDeploymentOptions.ToRdDeployOptions());
    
    rdPublishSession.SaveAsPublishProfile.SetSync((lifetime, req) =>
    {
      session.SaveAsPublishProfile(lifetime, req.Location, req.Parameters.FromRd());
      return Unit.Instance;
    });
    
    // Loads the profile file and converts it for the reply, parsing its connection string into the
    // protocol form.
    rdPublishSession.UsePublishProfile.SetSync((_, location) => session.LoadPublishProfile(location).ToRd());
    
    // Script generation and deploy are signals, not calls: each request only starts an operation,
    // and the subscriptions end with the session lifetime.
    rdPublishSession.GenerateDeployScript.Advise(sessionLifetime, req => session.GenerateDeployScript(req.FromRd()));
    rdPublishSession.Deploy.Advise(sessionLifetime, req => session.Deploy(req.FromRd()));
  }
}

internal static class RdExtensions
{
  public static PublishParameters FromRd(this RdPublishParameters parameters)
  {
    // ToDictionary throws on duplicate variable names. ObjectTypes become ExcludedObjects,
    // matching ToRdDeployOptions, where an object type's value is its excluded flag.
    return new PublishParameters(
        connectionString: parameters.ConnectionString,
        databaseName: parameters.DatabaseName,
        sqlCmdVariables: parameters.Variables.ToDictionary(x => x.Name, x => x.Value),
        selectedOptions: parameters.SelectedOptions.GeneralOptions,
        excludedObjects: parameters.SelectedOptions.ObjectTypes,
        operationEnvironment: parameters.OperationEnvironment.FromRd());
  }

  public static RdPublishProfile ToRd(this PublishProfile publishProfile)
  {
    return new RdPublishProfile(
        targetConnectionString: publishProfile.TargetConnectionString == null
              ? null
              : ConnectionStringParser.Parse(publishProfile.TargetConnectionString),
        targetDatabase: publishProfile.TargetDatabase,
        variablesInProject: publishProfile.DeployOptions.GetSqlCmdVariables().ToRdVariables(),
        defaultOptions: publishProfile.DeployOptions.ToRdDeployOptions());
  }

  public static List<RdSqlCmdVariable> ToRdVariables(this IReadOnlyDictionary<string, string> variables)
  {
    return variables.Select(x => new RdSqlCmdVariable(x.Key, x.Value)).ToList();
  }
  
  public static RdDeployOptions ToRdDeployOptions(this Options.DeploymentOptions deploymentOptions)
  {
    // Each general option is sent with its current value in these options. Each object type is
    // sent with true when it is excluded, so an excluded type reaches the frontend with value
    // true.
    var deployOptions = deploymentOptions.GetDeployOptions()
                                         .Select(x => x.ToRd(deploymentOptions.GetPublishOptionValue(x)))
                                         .ToList();
    
    var objectTypes = deploymentOptions.GetDeployObjectTypes()
                                       .Select(x => x.ToRd(deploymentOptions.IsObjectTypeExcluded(x)))
                                       .ToList();
    
    return new RdDeployOptions(
        generalOptions: deployOptions,
        objectTypes: objectTypes);
  }

  private static RdPublishOption ToRd(this Options.DeployOption<bool> deployOption, bool value)
  {
    return new RdPublishOption(
        id: deployOption.Id,
        displayName: deployOption.DisplayName,
        description: deployOption.Description,
        value: value);
  }
  
  private static RdPublishOption ToRd(this Options.DeployObjectType deployObjectType, bool value)
  {
    return new RdPublishOption(
        id: deployObjectType.Id,
        displayName: deployObjectType.DisplayName,
        description: string.Empty,
        value: value);
  }

  public static RdOperationOutput ToRd(this Output output)
  {
    return new RdOperationOutput(output.Message, output.Kind.ToRd());
  }

  public static RdOperationStatus ToRd(this OperationStatus output)
  {
    // Each worker flag is copied to the protocol flag of the same name. For example, Succeeded |
    // HasWarnings becomes RdOperationStatus.Succeeded | RdOperationStatus.HasWarnings. Flags not
    // listed here are dropped.
    var status = default(RdOperationStatus);
    if (output.HasFlag(OperationStatus.NotStarted))
      status |= RdOperationStatus.NotStarted;
    if (output.HasFlag(OperationStatus.Succeeded))
      status |= RdOperationStatus.Succeeded;
    if (output.HasFlag(OperationStatus.Failed))
      status |= RdOperationStatus.Failed;
    if (output.HasFlag(OperationStatus.InProgress))
      status |= RdOperationStatus.InProgress;
    if (output.HasFlag(OperationStatus.Cancelled))
      status |= RdOperationStatus.Cancelled;
    if (output.HasFlag(OperationStatus.HasWarnings))
      status |= RdOperationStatus.HasWarnings;

    return status;
  }

  private static RdOutputKind ToRd(this OutputKind outputKind)
  {
    // Only the three known kinds map; any other value throws ArgumentOutOfRangeException.
    return outputKind switch
    {
        OutputKind.Error => RdOutputKind.Error,
        OutputKind.Warning => RdOutputKind.Warning,
        OutputKind.Info => RdOutputKind.Info,
        _ => throw new ArgumentOutOfRangeException(nameof(outputKind), outputKind, null)
    };
  }
}
