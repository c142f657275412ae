/*
 * Connects schema compare sessions requested by the frontend to worker-side SchemaCompareSession
 * objects. Once the worker is initialized, each session in the frontend model is started
 * asynchronously. On success, Rd models for inclusion, operations, participants, options and the
 * tree are created and bound to the session, and the outcome is reported through
 * InitializationResult. The session lifetime bounds every subscription, so removing a session
 * tears down its handlers. Tree changes flow back through SchemaCompareTreeListener, which writes
 * into the tree model set during subscription.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using JetBrains.Threading;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Operations;
using Rider.Sqlproj.Worker.Operations.Rd;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Rd;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;
using Rider.Sqlproj.Worker.SchemaCompare.Session;
using Rider.Sqlproj.Worker.SchemaCompare.Session.Parameters;
using Rider.Sqlproj.Worker.SchemaCompare.Tree;
using Rider.Sqlproj.Worker.Services;
using Rider.Sqlproj.Worker.Startup;
using RdInclusionChangeResult = JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdInclusionChangeResult;

namespace Rider.Sqlproj.Worker.SchemaCompare.Rd;

internal class SchemaCompareHost : IWorkerInitializedListener
{
    private readonly ILog _log;
    private readonly OperationsRunner _operationsRunner;
    private readonly SchemaCompareParametersFactory _parametersFactory;
    private readonly OperationsFactory _operationsFactory;

    public SchemaCompareHost(OperationsRunner operationsRunner, SchemaCompareParametersFactory parametersFactory,
        OperationsFactory operationsFactory)
    {
        _operationsRunner = operationsRunner;
        _parametersFactory = parametersFactory;
        _operationsFactory = operationsFactory;
        _log = Log.GetLog<SchemaCompareHost>();
    }

    /// <summary>
    /// The View callback fires for every session already in SchemaCompareSessions and for each one
    /// added later. Its lifetime ends when that session is removed or the frontend lifetime ends.
    /// </summary>
    public void WorkerInitialized(RdModels rdModels)
    {
        var lifetime = rdModels.Frontend.Lifetime;
        rdModels.Frontend.InvokeOrQueue(() =>
        {
            rdModels.Frontend.Model.SchemaCompareSessions.View(lifetime, (lf, _, session) =>
            {
                // Not awaited: StartSession catches its own exceptions and reports them through
                // InitializationResult.
                StartSession(lf, session).NoAwait();
            });
        });
    }

    /// <summary>
    /// Builds the session from the .scmp path on this session's protocol scheduler. A failed result
    /// or any thrown exception ends as RdSessionInitializationFailed, and subscriptions are made
    /// only on success.
    /// </summary>
    private async Task StartSession(Lifetime sessionLifetime, RdSchemaCompareSession rdSession)
    {
        try
        {
            var result = await SchemaCompareSession.TryCreate(sessionLifetime, rdSession.PathToScmpFile,
                rdSession.GetProtoOrThrow().Scheduler, new SchemaCompareTreeListener(rdSession), _operationsRunner,
                _parametersFactory, _operationsFactory);
            if (result.Succeed)
            {
                // Handlers are bound before success is reported, so every model and call is in
                // place by the time the frontend sees success.
                Subscribe(sessionLifetime, result.Unwrap(), rdSession);
                rdSession.InitializationResult.SetValue(new RdSessionInitializationSuccess());
            }
            else
            {
                rdSession.InitializationResult.SetValue(new RdSessionInitializationFailed(result.FailMessage));
            }
        }
        catch (Exception e)
        {
            _log.Error(e, "Error during schema comparison creation");
            rdSession.InitializationResult.SetValue(new RdSessionInitializationFailed(
                "Failed to not open schema compare file. Make sure the file is not corrupted."));
        }
    }

    private static void Subscribe(Lifetime lifetime, SchemaCompareSession session, RdSchemaCompareSession rdSession)
    {
        SubscribeInclusion(session, rdSession);
        SubscribeOperations(lifetime, session, rdSession);
        SubscribeParticipants(lifetime, session, rdSession);
        SubscribeOptions(lifetime, session, rdSession);
        SubscribeTreeModel(lifetime, session, rdSession);

        // SaveToFile returns nothing, status updates are forwarded for the session lifetime, and
        // script requests are answered synchronously per node id.
        rdSession.SaveToFile.SetVoid(session.SaveToFile);
        session.Status.Advise(lifetime, status => { rdSession.ActionStatuses.Set(status); });
        rdSession.GetScripts.SetSync(nodeId => session.GetDiffScripts(nodeId).ToRd());
    }

    private static void SubscribeTreeModel(Lifetime lifetime, SchemaCompareSession session, RdSchemaCompareSession rdSession)
    {
        // The listener reads this value on every tree event, so this model receives node
        // additions, expansions and inclusion changes. Expand requests travel the other way, into
        // the session.
        var treeModel = new RdSchemaCompareTreeModel();
        treeModel.Expand.Advise(lifetime, i => { session.ExpandNode(i); });
        rdSession.TreeModel.SetValue(treeModel);
    }

    private static void SubscribeInclusion(SchemaCompareSession session, RdSchemaCompareSession rdSession)
    {
        var inclusion = new RdInclusion();
        // Toggling returns success plus the names of blocking dependencies, translated by ToRd.
        inclusion.ToggleInclusionState.SetSync(nodeId => session.ToggleInclusionState(nodeId).ToRd());
        rdSession.Inclusion.SetValue(inclusion);
    }

    private static void SubscribeParticipants(Lifetime lifetime, SchemaCompareSession session,
        RdSchemaCompareSession rdSession)
    {
        var participants = new RdParticipants();

        // Source and Target are mirrored into the Rd model for the session lifetime; a null
        // participant is sent as null.
        session.Source.Advise(lifetime, participant => { participants.Source.SetValue(participant.ToRd()); });
        session.Target.Advise(lifetime, participant => { participants.Target.SetValue(participant.ToRd()); });

        // Frontend requests become participant objects through FromRd; Switch carries no data.
        participants.SetSource.SetVoid(request => { session.SetSource(request.FromRd()); });
        participants.SetTarget.SetVoid(request => { session.SetTarget(request.FromRd()); });
        participants.Switch.SetVoid(_ => { session.Switch(); });

        rdSession.Participants.SetValue(participants);
    }

    /// <summary>
    /// Each compare, script-generation or update-target session set by the frontend gets its own
    /// LifetimeDefinition nested in the session lifetime. Work runs under the intersection of the
    /// call's lifetime and that definition, so it stops when the call is cancelled, when Cancel
    /// fires, or when the session ends.
    /// </summary>
    private static void SubscribeOperations(Lifetime lifetime, SchemaCompareSession session, RdSchemaCompareSession rdSession)
    {
        rdSession.CompareSession.Advise(lifetime, compareSession =>
        {
            var operationLifetimeDef = new LifetimeDefinition(lifetime);
            // Only HasDifferences from the comparison result goes back to the frontend.
            compareSession.Compare.SetAsync(async (compareLifetime, environment) =>
                (await session.Compare(compareLifetime.Intersect(operationLifetimeDef.Lifetime),
                    environment.FromRd())).HasDifferences);
            // Cancel terminates the definition, which also ends this subscription, so later Cancel
            // signals for the same operation session do nothing.
            compareSession.Cancel.Advise(operationLifetimeDef.Lifetime, _ => operationLifetimeDef.Terminate());
        });

        rdSession.ScriptGenerationSession.Advise(lifetime, generateScriptSession =>
        {
            var operationLifetimeDef = new LifetimeDefinition(lifetime);
            generateScriptSession.GenerateDeploymentScript.SetAsync((generationLifetime, environment) =>
                session.GenerateDeployScript(generationLifetime.Intersect(operationLifetimeDef.Lifetime),
                    environment.FromRd()));
            generateScriptSession.Cancel.Advise(operationLifetimeDef.Lifetime, _ => operationLifetimeDef.Terminate());
        });

        rdSession.UpdateTargetSession.Advise(lifetime, updateTargetSession =>
        {
            var operationLifetimeDef = new LifetimeDefinition(lifetime);
            updateTargetSession.UpdateTarget.SetVoidAsync((updateLifetime, environment) =>
                session.UpdateTarget(updateLifetime.Intersect(operationLifetimeDef.Lifetime),
                    environment.FromRd()));
            updateTargetSession.Cancel.Advise(operationLifetimeDef.Lifetime, _ => operationLifetimeDef.Terminate());
        });
    }

    private static void SubscribeOptions(Lifetime lifetime, SchemaCompareSession session, RdSchemaCompareSession rdSession)
    {
        var rdOptions = new RdSchemaCompareOptions();
        foreach (var publishOption in session.GetPublishOptions())
        {
            var rdOption = new RdSchemaCompareOption(publishOption.Id, publishOption.DisplayName,
                publishOption.Description);
            // The initial value is set before Change is advised, so seeding does not write back
            // into the session. Later frontend edits are forwarded for the session lifetime.
            rdOption.Value.Set(session.GetPublishOptionValue(publishOption));
            rdOption.Value.Change.Advise(lifetime, value => { session.SetPublishOptionValue(publishOption, value); });

            rdOptions.GeneralOptions.Add(rdOption);
        }

        foreach (var deployObjectType in session.GetObjectTypes())
        {
            var rdOption = new RdSchemaCompareOption(deployObjectType.Id, deployObjectType.DisplayName, null);
            // Object types are shown as included, so the value is the negation of
            // IsObjectTypeExcluded; the frontend value is passed on unchanged.
            rdOption.Value.Set(!session.IsObjectTypeExcluded(deployObjectType));
            rdOption.Value.Change.Advise(lifetime,
                value => { session.ExcludeOrIncludeObject(deployObjectType, value); });

            rdOptions.ObjectTypesOptions.Add(rdOption);
        }

        rdSession.Options.Set(rdOptions);
    }
}

/// <summary>
/// Turns tree events raised by the session into commands on the frontend tree model of the given Rd
/// session.
/// </summary>
public class SchemaCompareTreeListener : ISchemaCompareTreeListener
{
    private readonly RdSchemaCompareSession _schemaCompareSession;

    public SchemaCompareTreeListener(RdSchemaCompareSession schemaCompareSession)
    {
        _schemaCompareSession = schemaCompareSession;
    }

    /// <summary>
    /// Read on each call rather than cached, so it uses whatever model SubscribeTreeModel has set.
    /// </summary>
    private RdSchemaCompareTreeModel TreeModel => _schemaCompareSession.TreeModel.Value;

    public void NodeCreated(SchemaCompareTreeNode node)
    {
        var rdNode = RdNodeFactory.CreateNode(node);
        // Root nodes have no parent and are added with a null parent id.
        TreeModel.Add(new RdSchemaCompareAddNodeCommand(rdNode, node.Parent?.Id));
    }

    public void NodeExpanded(SchemaCompareTreeNode node)
    {
        TreeModel.Expanded(node.Id);
    }

    public void NodeInclusionChanged(SchemaCompareTreeNode node, bool isIncluded)
    {
        TreeModel.SetInclusion(new RdSchemaCompareChangeInclusionCommand(node.Id, isIncluded));
    }

    public void TreeCleared()
    {
        TreeModel.Clear();
    }
}
