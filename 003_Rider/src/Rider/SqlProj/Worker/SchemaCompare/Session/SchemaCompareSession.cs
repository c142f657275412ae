/*
 * Wraps one schema comparison, built from the path of a .scmp file, behind a single object whose
 * behaviour depends on its current state. TryCreate builds the comparison parameters and hands
 * them to a StatesController together with the scheduler, operations runner, factory and tree
 * listener. It then waits for the controller to enter its initial state before returning the
 * session. Actions that change the comparison, such as setting participants, comparing, toggling
 * inclusion or deploying, are forwarded to whichever state is current, while reads of deploy
 * options go straight to the shared parameters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Rider.Sqlproj.Worker.Operations;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Operations.SchemaCompare;
using Rider.Sqlproj.Worker.Options;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;
using Rider.Sqlproj.Worker.SchemaCompare.Session.Parameters;
using Rider.Sqlproj.Worker.SchemaCompare.Session.States;
using Rider.Sqlproj.Worker.SchemaCompare.Tree;

namespace Rider.Sqlproj.Worker.SchemaCompare.Session;

internal class SchemaCompareSession
{
    /// <summary>
    /// The controller owns both the current state and the comparison parameters; the session keeps
    /// none of its own, so every property below reads through the controller on each access.
    /// </summary>
    private readonly StatesController _statesController;
    internal ISchemaCompareSessionState CurrentState => _statesController.CurrentState;

    private SchemaComparisonParameters Parameters => _statesController.Parameters;

    /// <summary>
    /// Private so that sessions come only from TryCreate, which enters the initial state before
    /// handing the session out.
    /// </summary>
    private SchemaCompareSession(StatesController statesController)
    {
        _statesController = statesController;
    }

    public IReadonlyProperty<RdSchemaCompareActionStatusesFlags> Status => _statesController.Status;
    public IReadonlyProperty<SchemaCompareParticipant> Source => Parameters.Source;
    public IReadonlyProperty<SchemaCompareParticipant> Target => Parameters.Target;

    public static async Task<Result<SchemaCompareSession>> TryCreate(Lifetime lifetime,
        string pathToScmpFile,
        IScheduler accessScheduler,
        ISchemaCompareTreeListener treeListener,
        OperationsRunner operationsRunner,
        SchemaCompareParametersFactory parametersFactory,
        OperationsFactory operationsFactory)
    {
        var parameters = parametersFactory.Create(pathToScmpFile);
        // A failure from the parameters factory is passed on as a failed result with its message,
        // and no controller is created.
        if (!parameters.Succeed)
        {
            return Result.Fail(parameters.FailMessage);
        }

        var states = new StatesController(lifetime,
            parameters.Unwrap(),
            accessScheduler,
            operationsRunner,
            operationsFactory,
            treeListener);
        
        var session = new SchemaCompareSession(states);
        // The session is returned only after this await completes, so callers receive it once the
        // controller has entered its initial state.
        await session._statesController.GoToInitialState();
        
        return Result.Success(session);
    }

    public (string SourceScript, string TargetScript) GetDiffScripts(int nodeId)
    {
        return CurrentState.GetDiffScripts(nodeId);
    }

    public void SetSource(SchemaCompareParticipant participant)
    {
        CurrentState.SetSource(participant);
    }

    public void SetTarget(SchemaCompareParticipant participant)
    {
        CurrentState.SetTarget(participant);
    }

    public void Switch()
    {
        CurrentState.Switch();
    }

    public Task<SchemaComparisonResult> Compare(Lifetime lifetime, OperationEnvironment environment = null)
    {
        return CurrentState.Compare(lifetime, environment);
    }

    /// <summary>
    /// Option reads bypass the current state and query the parameters directly, so they answer the
    /// same way in every state; writes such as SetPublishOptionValue go through the state instead.
    /// </summary>
    public IEnumerable<DeployOption<bool>> GetPublishOptions()
    {
        return Parameters.Options.GetDeployOptions();
    }
    
    public IEnumerable<DeployObjectType> GetObjectTypes()
    {
        return Parameters.Options.GetDeployObjectTypes();
    }

    public bool GetPublishOptionValue(DeployOption<bool> option)
    {
        return Parameters.Options.GetPublishOptionValue(option);
    }
    
    public bool IsObjectTypeExcluded(DeployObjectType objectType)
    {
        return Parameters.Options.IsObjectTypeExcluded(objectType);
    }

    public void SetPublishOptionValue(DeployOption<bool> option, bool value)
    {
        CurrentState.SetPublishOptionValue(option, value);
    }
    
    public void ExpandNode(int nodeId)
    {
        CurrentState.ExpandNode(nodeId);
    }
    
    public void ExcludeOrIncludeObject(DeployObjectType objectType, bool include)
    {
        // The state call receives the negation of include, so include = true is passed on as
        // false.
        CurrentState.ExcludeOrIncludeObject(objectType, !include);
    }
    
    public InclusionOperationResult ToggleInclusionState(int nodeId)
    {
        return CurrentState.ToggleInclusion(nodeId);
    }

    public Task UpdateTarget(Lifetime lifetime, OperationEnvironment environment = null)
    {
        return CurrentState.UpdateTarget(lifetime, environment);
    }

    public Task<string> GenerateDeployScript(Lifetime lifetime, OperationEnvironment environment = null)
    {
        return CurrentState.GenerateDeployScript(lifetime, environment);
    }

    public void SaveToFile(string file)
    {
        // Saves the settings with the excluded objects, over an existing file.
        Parameters.AsSchemaComparison().SaveToFile(file, overwrite: true);
    }
}
