/*
 * Launches the external SQL projects worker process once per solution and connects to it. It
 * reports the outcome to the database protocol model and, on success, builds the synchronizer that
 * mirrors the project model to the worker. Start triggers a lazily created session. That session
 * finds a startup place, starts the process with logging environment variables, waits up to 60
 * seconds for a start status, then up to 60 seconds for readiness. Each failure path reports a
 * failure reason, ends the process lifetime and yields null instead of a synchronizer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.changes;
using JetBrains.Application.Processes;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Loggers;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.ProjectModel;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Models;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.Process
{
  [SolutionComponent]
  internal class SqlProjWorkerHost
  {
    [NotNull] private readonly ILogger myLogger;
    
    private readonly Lifetime myLifetime;

    [NotNull] private readonly LoggerModel myLoggerModel;
    [NotNull] private readonly IProcessStartInfoPatcher myProcessInfoPatcher;
    [NotNull] private readonly ShellRdDispatcher myShellRdDispatcher;
    [NotNull] private readonly ChangeManager myChangeManager;
    [NotNull] private readonly SqlProjWorkerProjectsStorage myStorage;
    [NotNull] private readonly ProjectsFactory myProjectsFactory;
    private readonly SqlProjectMsBuildListener mySqlProjectMsBuildListener;
    
    private readonly ISqlProjWorkerStartupPlaceProvider mySqlProjWorkerStartupPlaceProvider;

    private readonly  ISolution mySolution;

    /// <summary>
    /// ExecutionAndPublication means CreateSession runs at most once, even if Start is called
    /// repeatedly or from several threads; later calls reuse the same task.
    /// </summary>
    private readonly Lazy<Task<SqlProjWorkerProjectModelSynchronizer?>> myLazy;

    /// <summary>
    /// Volatile so that a connection set inside the async session is visible to other threads; it
    /// stays null when connecting failed.
    /// </summary>
    private volatile SqlProjWorkerConnection? myConnection;



    public SqlProjWorkerHost(Lifetime lifetime,
                             [NotNull] ILogger logger,
                             [NotNull] ISolution solution, 
                             [NotNull] LoggerModel loggerModel,
                             [NotNull] IProcessStartInfoPatcher processInfoPatcher,
                             [NotNull] ShellRdDispatcher shellRdDispatcher,
                             [NotNull] ChangeManager changeManager,
                             [NotNull] SqlProjWorkerProjectsStorage storage,
                             [NotNull] ProjectsFactory projectsFactory,
                             [NotNull] SqlProjectMsBuildListener sqlProjectMsBuildListener,
                             [NotNull] ISqlProjWorkerStartupPlaceProvider sqlProjWorkerStartupPlaceProvider)
    {
      myLogger = logger;
      myLifetime = lifetime;
      myLoggerModel = loggerModel;
      myProcessInfoPatcher = processInfoPatcher;
      myShellRdDispatcher = shellRdDispatcher;
      myChangeManager = changeManager;
      myStorage = storage;
      myProjectsFactory = projectsFactory;
      mySqlProjectMsBuildListener = sqlProjectMsBuildListener;
      mySqlProjWorkerStartupPlaceProvider = sqlProjWorkerStartupPlaceProvider;
      mySolution = solution;

      myLazy = new Lazy<Task<SqlProjWorkerProjectModelSynchronizer?>>(CreateSession, LazyThreadSafetyMode.ExecutionAndPublication);
    }
    
    public void Start()
    {
      // Fire-and-forget: the caller does not wait for the worker to start, and the outcome is
      // reported only through the protocol model and the log.
      myLazy.Value.NoAwait();
    }
    
    
    private Task<SqlProjWorkerProjectModelSynchronizer?> CreateSession()
    {
      // The session body runs through ShellLifetimes on the host lifetime, so it is tied to the
      // solution component's lifetime.
      return ShellLifetimes.StartMainReadAsync(myLifetime, async () =>
      {
        var connection = await ConnectToWorker();
        myConnection = connection;
        // A null connection means one of the failure paths in ConnectToWorker already reported the
        // reason, so the session result is null and no synchronizer is created.
        if (myConnection == null) 
          return null;

        
        return new SqlProjWorkerProjectModelSynchronizer(myLifetime, mySolution, mySqlProjectMsBuildListener, myStorage, myProjectsFactory, myConnection.ProtocolModel, myChangeManager);
      });
    }
    
    
    private async Task<SqlProjWorkerConnection?> ConnectToWorker()
    {
      // Child of the host lifetime that owns the worker process. Terminating it on a failure path
      // stops the process without ending the host, and ending the host also ends it.
      var processLifetimeDefinition = new LifetimeDefinition(myLifetime);
      var model = mySolution.GetProtocolSolution().GetDatabaseModel();

      try
      {
        var startupPlace = mySqlProjWorkerStartupPlaceProvider.GetWorkerStartupPlace();
        if(!startupPlace.IsSuitable)
        {
          myLogger.Warn("Startup place for Sql Projects Worker was not found");
          model.Initialize(new SqlProjWorkerInitializationFailed(WorkerInitializationFailureReason.StartupPlaceNotFound));
          return null;
        }
        
        var connection = await StartWorker(processLifetimeDefinition.Lifetime, startupPlace);

        // The intersection ends as soon as either the process lifetime or the connection's own
        // lifetime ends. The status waits below therefore stop if the worker disconnects.
        var combined = Lifetime.Intersect(processLifetimeDefinition.Lifetime, connection.Lifetime);
       
        var rdStartStatus = await WaitForStartStatus(combined, connection);
        switch (rdStartStatus)
        {
          case RdSqlProjWorkerStartStatusSuccess status:
            myLogger.Warn($"Sql Projects Worker started successfully. Version = ${status.Tools.ToolsVersion}");
            // The frontend is told the worker's port as soon as a success status arrives, before
            // readiness is confirmed.
            model.Initialize(new SqlProjWorkerInitializationSuccess(status.SsdtWorkerPortForFrontend));

            var successConnect = await WaitUntilReady(combined, connection);

            if (successConnect) 
              return connection;
            
            myLogger.Warn("Sql Projects Worker failed to connect to the Rider Frontend");
            processLifetimeDefinition.Terminate();
            return null;
          
          case RdSqlProjWorkerStartStatusFailure statusFailure:
            myLogger.Error($"Sql Projects Worker failed to start: ${statusFailure.Reason}");
            model.Initialize(new SqlProjWorkerInitializationFailed(WorkerInitializationFailureReason.Unknown));
            processLifetimeDefinition.Terminate();
            return null;

          default:
            // Thrown inside the try block, so an unknown status also ends up in the catch: it
            // reports Unknown and terminates the process.
            throw new ArgumentOutOfRangeException($"Initialization status {rdStartStatus} is unknown");
        }
      }
      catch (Exception e)
      {
        model.Initialize(new SqlProjWorkerInitializationFailed(WorkerInitializationFailureReason.Unknown));
        myLogger.Error(e, "Error during Sql Projects Worker startup");
        processLifetimeDefinition.Terminate();
      }

      return null;
    }

    /// <summary>
    /// Waits for the next value of StartStatus on a lifetime that ends after 60 seconds, or earlier
    /// if the given lifetime ends.
    /// </summary>
    private static Task<RdSqlProjWorkerStartStatus> WaitForStartStatus(Lifetime lifetime, SqlProjWorkerConnection connection)
    {
      var checkStatusLifetime = 
        lifetime.CreateTerminatedAfter(TimeSpan.FromSeconds(60), null);

      return connection.ProtocolModel.StartStatus.NextValueAsync(checkStatusLifetime);
    }
    
    /// <summary>
    /// Same 60-second bound as the start-status wait, applied to the Ready signal that follows a
    /// successful start.
    /// </summary>
    private static Task<bool> WaitUntilReady(Lifetime lifetime, SqlProjWorkerConnection connection)
    {
      var checkStatusLifetime = 
        lifetime.CreateTerminatedAfter(TimeSpan.FromSeconds(60), null);

      return connection.ProtocolModel.Ready.NextValueAsync(checkStatusLifetime);
    }

    
    

    /// <summary>
    /// The process is bound to the given lifetime, so terminating the process lifetime definition
    /// in ConnectToWorker shuts it down.
    /// </summary>
    private Task<SqlProjWorkerConnection> StartWorker(Lifetime lifetime,
                                                      SqlProjWorkerStartupPlace startupPlace)
    {
      var environmentVariableMutator = PrepareLoggingEnvironmentVariables();
      var worker = new SqlProjWorkerExternalProcess(lifetime, startupPlace, myLogger, mySolution.Locks, myProcessInfoPatcher,  JetProcessRuntimeRequest.CreateFramework(environmentVariableMutator: environmentVariableMutator), InteractionContext.SolutionContext, myShellRdDispatcher);
      return worker.RunAsync();
    }

    /// <summary>
    /// Both variables are set in the worker's environment, so it writes logs to the same directory
    /// and uses the same configuration as computed here.
    /// </summary>
    private EnvironmentVariableMutator PrepareLoggingEnvironmentVariables()
    {
      var localSqlProjWorkerLogDir = CalculateLogDir().FullPath;
      var localSqlProjWorkerLogConf = GetLogConfig();
      
      return EnvironmentVariableMutator.Sequence(EnvironmentVariableMutator.Set("MELBETRA_HOST_LOG_DIR", localSqlProjWorkerLogDir), 
                                                 EnvironmentVariableMutator.Set("MELBETRA_LOG_CONF", localSqlProjWorkerLogConf));
    }

    /// <summary>
    /// An explicitly set, non-empty MELBETRA_LOG_CONF wins. Otherwise the worker gets the path of
    /// this process's primary XML logging configuration.
    /// </summary>
    private static string GetLogConfig()
    {
      var logConfEnvVar = Environment.GetEnvironmentVariable("MELBETRA_LOG_CONF");
      if (!StringUtil.IsNullOrEmpty(logConfEnvVar))
        return logConfEnvVar;
        
      var primaryXmlConfiguration = LogManager.Instance.GetPrimaryXmlConfiguration();
        
      return primaryXmlConfiguration.FullPath;
    }
    
    private FileSystemPath CalculateLogDir()
    {
      // A missing or unparsable variable gives an empty path, which the check below replaces. When
      // a test log dir is set, it is appended as a subfolder of the parsed path.
      var localSqlProjWorkerLogDir = FileSystemPath.TryParse(Environment.GetEnvironmentVariable ("MELBETRA_HOST_LOG_DIR"));

      if (myLoggerModel.TestLogDir.HasValue())
        localSqlProjWorkerLogDir /= myLoggerModel.TestLogDir.Value;

      // override log folder only if env var not preset
      if (localSqlProjWorkerLogDir.IsNullOrEmpty()) 
        localSqlProjWorkerLogDir = Logger.LogFolderPath.Combine("SqlProjWorker");

      // Whatever base was chosen, the returned directory is its SqlProjWorker subfolder, and it is
      // created here if it does not exist yet.
      var logDir = localSqlProjWorkerLogDir / "SqlProjWorker";
      if(!logDir.ExistsDirectory)
        logDir.CreateDirectory();

      return logDir;
    }
  }
}
