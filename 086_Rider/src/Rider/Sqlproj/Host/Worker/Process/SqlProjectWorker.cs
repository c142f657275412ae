/*
 * Serves the worker's requests on the backend side once Start is called. It starts project model
 * synchronization, answers document flush requests by saving all documents, and forwards
 * apply-changes requests to SqlProjectChangesApplier. For each build session the worker opens, it
 * runs a solution build. Build output is streamed back as standard output or error events, and the
 * session is completed with a status on the protocol scheduler.
 */
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.changes;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.DocumentModel.Storage;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Threading;
using JetBrains.Util;
using Rider.Sqlproj.Host.Projects;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;


namespace Rider.Sqlproj.Host.Worker.Process;

internal class SqlProjectWorker
{
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly ISolutionBuilder mySolutionBuilder;
    private readonly SqlProjWorkerProjectModelSynchronizer _synchronizer;
    private readonly SqlProjWorkerConnection _connection;
    private readonly SqlProjectChangesApplier _changesApplier;

    public SqlProjectWorker(
        Lifetime lifetime,
        ISolution solution,
        SqlProjWorkerProjectsStorage projectsStorage,
        ISolutionBuilder solutionBuilder,
        SqlProjWorkerConnection connection,
        IDocumentHost documentHost,
        DocumentManager documentManager,
        SqlProjectChangesApplier changesApplier,
        ChangeManager changeManager)
    {
        myLifetime = lifetime;
        mySolution = solution;
        mySolutionBuilder = solutionBuilder;
        _connection = connection;
        _changesApplier = changesApplier;

        // The synchronizer uses the same worker model as the request handlers set up in Start.
        _synchronizer = new SqlProjWorkerProjectModelSynchronizer(myLifetime, mySolution, projectsStorage, documentHost,
            documentManager, _connection.Model, changeManager);
    }

    public void Start()
    {
        _synchronizer.Start();
        
        // View calls BuildProject for each session in the map, with a lifetime that ends when that
        // session leaves the map.
        _connection.Model.BuildProjectsSessions.View(myLifetime,
            (sessionLf, _, session) =>  BuildProject(sessionLf, session));
        
        
        _connection.Model.FlushDocuments.SetVoid(CommitDocuments);

        // SetSync runs the handler synchronously and returns its result as the reply.
        _connection.Model.ApplyChanges.SetSync(ApplyChanges);
    }

    private RdSqlProjectApplyChangesResult ApplyChanges(Lifetime c, RdSqlProjectApplyChangesRequest request)
    {
        return _changesApplier.Apply(request);
    }

    private void CommitDocuments(Unit request)
    {
        mySolution.GetComponent<IDocumentStorageHelpers>().SaveAllDocuments();
    }

    private void BuildProject(Lifetime buildRequestLifetime, RdBuildProjectsSession rdSession)
    {
        void StartBuild()
        {
            var container = mySolution.ProjectsHostContainer().GetComponent<ISolutionStructureContainer>();
            // First() throws when a requested project id is not loaded. That exception faults the
            // background task, and the session is then completed as failed (below).
            var projects = rdSession.ProjectIds.Select(x => container.GetProjectsByGuid(x).First());

            // Project ids are resolved here, when ToArray enumerates the lazy Select, and the
            // projects are built one after another.
            var buildRequest = new SolutionBuilderRequest
            {
                BuildMode = BuildMode.BUILD,
                BuildOnlyProjectMarks = projects.ToArray(),
                CompilationOrder = CompilationOrder.SEQUENTIALLY,
                OutputEvent = (msg, isError) =>
                {
                    // Messages flagged as errors go to ProcessStandardError; all others go to
                    // ProcessStandardOutput.
                    if (isError)
                        _connection.Model.ProcessStandardError.Fire(msg);
                    else
                        _connection.Model.ProcessStandardOutput.Fire(msg);
                }
            };

            mySolutionBuilder.StartBuildAndGetResult(buildRequest, result => result.OnCompleted(OnComplete));
            return;

            void OnComplete(SolutionBuilderRequest c)
            {
                var rdResult = GetRdResult(buildRequest);
                // Completion is handed to the session's protocol scheduler, which runs it at once
                // if already on that scheduler and queues it otherwise.
                rdSession.GetProtoOrThrow().Scheduler.InvokeOrQueue(() => { rdSession.Completed(rdResult); });
            }
        }

        
        // StartBuild runs as a background read tied to the session lifetime. The continuation runs
        // only if that task faults, and it then reports Failed.
        ShellLifetimes.StartBackgroundRead(buildRequestLifetime, StartBuild).ContinueWith(
            _ => rdSession.GetProtoOrThrow().Scheduler.InvokeOrQueue(() => rdSession.Completed(RdBuildStatus.Failed)),
            TaskContinuationOptions.OnlyOnFaulted).NoAwait();
    }

    private static RdBuildStatus GetRdResult(SolutionBuilderRequest request)
    {
        // Cancellation takes precedence over errors: a request with both flags set gives
        // Cancelled, errors alone give Failed, and neither gives Succeeded.
        var status = RdBuildStatus.Succeeded;
        
        if (request.HasCancelled.Value)
            status = RdBuildStatus.Cancelled;
        else if (request.HasErrors.Value)
            status = RdBuildStatus.Failed;
        
        return status;
    }
    
}
