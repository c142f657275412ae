/*
 * Starts and connects the SQL project worker for a solution. After solution load it pushes the
 * sync-with-DDL option to the frontend model and watches for worker connections. It asks the
 * frontend to start the worker once a SQL project exists, either at load or when one is added
 * later. Each connection the frontend provides is opened in the background, then a
 * SqlProjectWorker is built and started, and the outcome is reported back on the connection.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.changes;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.DocumentManagers;
using JetBrains.Util;
using Rider.Sqlproj.Host.Extensions;
using Rider.Sqlproj.Host.Options;
using Rider.Sqlproj.Host.Worker.Process;

namespace Rider.Sqlproj.Host.Projects;

[SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
// MelbeTra disable once ClassNeverInstantiated.Global
internal class SqlProjectsHost
{
    private readonly ILog _log = Log.GetLog<SqlProjectsHost>();

    private readonly Lifetime _lifetime;
    private readonly ISolution _solution;
    private readonly ChangeManager _changeManager;
    private readonly IDocumentHost _documentHost;
    private readonly DocumentManager _documentManager;
    private readonly ShellRdDispatcher _shellRdDispatcher;
    private readonly SqlProjWorkerProjectsStorage _storage;
    private readonly SqlProjectChangesApplier _changesApplier;
    private readonly ISolutionBuilder _solutionBuilder;
    /// <summary>
    /// Nested lifetime that owns the one-shot change subscription waiting for a first SQL project;
    /// it is terminated once the start request is sent.
    /// </summary>
    private readonly LifetimeDefinition _startWorkerSubscriptionLifetimeDefinition;
    private readonly Lifetime _startWorkerSubscriptionLifetime;

    private readonly IdeaToRiderModel _databaseModel;
    private readonly SqlprojSettingsProvider _sqlprojSettingsProvider;

    public SqlProjectsHost(Lifetime lifetime, ISolution solution, SolutionModel solutionModel,
        SqlprojSettingsProvider sqlprojSettingsProvider, ChangeManager changeManager, IDocumentHost documentHost,
        DocumentManager documentManager, ShellRdDispatcher shellRdDispatcher, SqlProjWorkerProjectsStorage storage,
        SqlProjectChangesApplier changesApplier, ISolutionBuilder solutionBuilder, ISolutionLoadTasksScheduler scheduler)
    {
        _lifetime = lifetime;
        _solution = solution;
        _sqlprojSettingsProvider = sqlprojSettingsProvider;

        _startWorkerSubscriptionLifetimeDefinition = lifetime.CreateNested();
        _startWorkerSubscriptionLifetime = _startWorkerSubscriptionLifetimeDefinition.Lifetime;

        _changeManager = changeManager;
        _documentHost = documentHost;
        _documentManager = documentManager;
        _shellRdDispatcher = shellRdDispatcher;
        _storage = storage;
        _changesApplier = changesApplier;
        _solutionBuilder = solutionBuilder;
        _solution = solution;

        // Takes the model of the last solution in the map; Last throws if the map is empty.
        _databaseModel = solutionModel.Solutions.Values.Last().GetIdeaToRiderModel();

        // Setup is deferred to a solution-load task of the Done kind instead of running in the
        // constructor.
        scheduler.EnqueueTask(new SolutionLoadTask(GetType(), "Sql Projects Host", SolutionLoadTaskKinds.Done, OnSolutionLoad));
    }

    private void OnSolutionLoad()
    {
        SyncSettings();
        ListenToWorkerConnection();
        ListenToProjectModelChanges();
    }

    private void SyncSettings()
    {
        var settings = new RdSqlProjOptions();

        // The subscription is made before the current value is copied, so later changes keep
        // flowing into the same options object.
        _sqlprojSettingsProvider.SyncWithDdlDataSource.Change.Advise_HasNew(_lifetime,
            args => { settings.SyncWithDdlDataSource.SetValue(args.New); });

        settings.SyncWithDdlDataSource.SetValue(_sqlprojSettingsProvider.SyncWithDdlDataSource.Value);
        _databaseModel.Options.SetValue(settings);
    }

    private void ListenToWorkerConnection()
    {
        // ConnectToWorker runs for each non-null connection value, with a lifetime that ends when
        // the value changes.
        _databaseModel.WorkerConnection.ViewNotNull(_lifetime, ConnectToWorker);
    }

    private void ListenToProjectModelChanges()
    {
        // The start-time check requires a synchronized SQL project, while the handler below only
        // checks that an added project is a SQL project.
        var hasSqlProject = _solution.GetAllProjects().Any(x => x.IsSyncProject() && x.IsSqlProject());
        if (hasSqlProject)
        {
            AskFrontendToStartWorker();
            return;
        }

        _changeManager.Changed.Advise(_startWorkerSubscriptionLifetime, changeEventArgs =>
            {
                foreach (var change in changeEventArgs.ChangeMap.GetChange<ProjectModelChange>(_solution)
                             .GetProjectsChanges())
                {
                    var (project, projectChange) = change;
                    if (projectChange.IsAdded && project.IsSqlProject())
                    {
                        AskFrontendToStartWorker();
                        // break leaves only the inner loop; the terminated lifetime then keeps
                        // further events from reaching this handler.
                        break;
                    }
                }
            }
        );
    }

    private void AskFrontendToStartWorker()
    {
        _databaseModel.StartWorker.SetValue(true);
        // Ending this lifetime removes the change subscription, so the handler sends the request
        // at most once.
        _startWorkerSubscriptionLifetimeDefinition.Terminate();
    }

    private void ConnectToWorker(Lifetime lifetime, RdSqlProjWorkerConnection rdConnection)
    {
        // Connect is scheduled on the main thread under a read lock; the connect call itself runs
        // in the background below.
        lifetime.StartMainRead(() => Connect(lifetime, rdConnection));
    }

    private async Task Connect(Lifetime lifetime, RdSqlProjWorkerConnection rdConnection)
    {
        try
        {
            var connection = await lifetime.StartBackground(() =>
                SqlProjWorkerConnection.Connect(lifetime, rdConnection.Port, _shellRdDispatcher));
            var worker = new SqlProjectWorker(lifetime, _solution, _storage, _solutionBuilder, connection, _documentHost,
                _documentManager, _changesApplier, _changeManager);
            worker.Start();
        }
        catch (Exception e)
        {
            _log.Error(e);
            // Any failure, whether in connecting or in building and starting the worker, is logged
            // and reported as false.
            rdConnection.ConnectionEstablished.SetValue(false);
            return;
        }

        // True is reported only after the worker has started.
        rdConnection.ConnectionEstablished.SetValue(true);
    }
}
