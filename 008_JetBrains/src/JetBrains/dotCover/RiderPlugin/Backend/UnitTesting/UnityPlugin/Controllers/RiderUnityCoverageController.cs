/*
 * Connects the IDE to a separate Unity coverage service process over the Rd protocol and relays
 * its results. StartUnityCoverageService writes a config file that names the connections folder
 * and launches the service executable. EnsureUnityCoverageServiceIsConnected later reads the
 * connection file for a Unity process id from that folder, opens a socket client on the listed
 * port and publishes the resulting model. AdviseOnCoverageResults and IsConnected both follow that
 * shared model property: they re-bind whenever a new model is set and detach when it returns to
 * null.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Processes;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.dotCover.DataAccess;
using JetBrains.dotCover.DataAccess.DataSources;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.BackgroundTasks;
using JetBrains.dotCover.Interactive.Core.Filtering.Model.Interface;
using JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.Helpers.Coverage;
using JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin.FilterProviders;
using JetBrains.dotCover.UnityService;
using JetBrains.dotCover.UnityService.Parameters;
using JetBrains.dotCover.UnityService.RdModel.Client;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.Profiler.Profile;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using static JetBrains.Rd.Impl.SocketWire;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin.Controllers
{
  [SolutionComponent]
  internal class RiderUnityCoverageController : IRiderUnityCoverageController
  {
    /// <summary>
    /// Seconds to wait for the model to report Connected before the connection task faults with a
    /// TimeoutException.
    /// </summary>
    private const int WaitForConnectionTimeoutSec = 10;

    /// <summary>
    /// The service executable is expected in the same directory as this assembly.
    /// </summary>
    private static readonly string ourUnityServicePath = (typeof(RiderUnityCoverageController).Assembly.GetPath()
      .Directory / "JetBrains.dotCover.UnityService.exe")
      .FullPath;

    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly IRiderUnityFiltersProvider myUnityFiltersProvider;
    private readonly IShellProcessStartInfoPatcher myProcessStartInfoPatcher;
    private readonly IShellLocks myShellLocks;
    /// <summary>
    /// Folder under the host folder that both sides use: its path goes into the service config, and
    /// connection files named by Unity process id are read from it.
    /// </summary>
    private readonly FileSystemPath myUnityCoverageServiceConnectionsFolder;

    /// <summary>
    /// Current service model, or null while no connection is open; it is set and cleared only from
    /// within EnsureUnityCoverageServiceIsConnected.
    /// </summary>
    private readonly IProperty<DotCoverUnityServiceModel> myUnityCoverageServiceModel;
    private readonly object myUnityCoverageServiceConnectionSync = new object();
    /// <summary>
    /// Tail of the chain of connection attempts. It starts as a completed false task so the first
    /// attempt runs at once, and each later call is appended after the previous one under the lock
    /// object above.
    /// </summary>
    private Task<bool> myUnityCoverageServiceConnectionTask = Task.FromResult<bool>(false);
    /// <summary>
    /// Becomes true when a model reports Connected and false when that model stops being bound.
    /// </summary>
    public IProperty<bool> IsConnected { get; }

    public RiderUnityCoverageController(
      Lifetime lifetime,
      [NotNull] ILogger logger,
      [NotNull] IApplicationHost applicationHost,
      [NotNull] IRiderUnityFiltersProvider unityFiltersProvider,
      [NotNull] IShellProcessStartInfoPatcher processStartInfoPatcher,
      [NotNull] IShellLocks shellLocks)
    {
      myLifetime = lifetime;
      myLogger = logger;
      myUnityFiltersProvider = unityFiltersProvider;
      myProcessStartInfoPatcher = processStartInfoPatcher;
      myShellLocks = shellLocks;

      myUnityCoverageServiceConnectionsFolder =
        applicationHost.GetHostFolder(default, default) / "UnityCoverage" / "ServiceConnections";

      myUnityCoverageServiceModel =
        new Property<DotCoverUnityServiceModel>(lifetime, "RiderUnityCoverageController.UnityCoverageServiceModel");

      IsConnected = new Property<bool>(lifetime, "RiderUnityCoverageController.IsConnected");
      // Each new model is advised on its own lifetime, so the handlers of a replaced model are
      // dropped.
      myUnityCoverageServiceModel.WhenNotNull(lifetime, (lt, model) =>
      {
        model.Connected.WhenTrue(lt, _ => IsConnected.SetValue(true));
        model.IsBoundProperty.WhenFalse(lt, _ => IsConnected.SetValue(false));
      });
    }

    /// <summary>
    /// Subscriptions are remade for every model published while the given lifetime lasts, so a
    /// handler registered before any connection still receives results from later connections.
    /// </summary>
    public void AdviseOnCoverageResults(
      Lifetime lifetime,
      IRiderUnityCoverageResultsHandler coverageResultsHandler)
    {
      myUnityCoverageServiceModel.WhenNotNull(lifetime, (lt, model) =>
      {
        model.SnapshotDone.Advise(lt, s =>
        {
          var indexFile = FileSystemPath.TryParse(s);
          // A path that doesn't point to an existing file is logged and dropped instead of being
          // passed to the handler.
          if (!indexFile.ExistsFile)
          {
            myLogger.Warn("SnapshotDone event received from Unity Coverage Service but snapshot index file doesn't exist: {0}", indexFile);
            return;
          }

          // The handler runs later on the main dispatcher under the controller's lifetime, not the
          // subscription's.
          myShellLocks.Tasks.StartNew(myLifetime, Scheduling.MainDispatcher, () => coverageResultsHandler.OnSnapshotDone(indexFile));
        });

        model.LogDone.Advise(lt, s =>
        {
          var logFile = FileSystemPath.TryParse(s);
          if (!logFile.ExistsFile)
          {
            myLogger.Warn("LogDone event received from Unity Coverage Service but log file doesn't exist: {0}", logFile);
            return;
          }

          myShellLocks.Tasks.StartNew(myLifetime, Scheduling.MainDispatcher, () => coverageResultsHandler.OnLogDone(logFile));
        });

        model.Alert.Advise(lt, args =>
        {
          // Only the error severity maps to Error, and every other value becomes Info; alerts call
          // the handler directly, without the main-dispatcher hop used for files.
          var severity = args.Severity == AlertEventSeverity.error ? AlertSeverity.Error : AlertSeverity.Info;
          coverageResultsHandler.OnAlert(args.Message, severity);
        });
      });
    }

    /// <summary>
    /// Completes with true when a model is already bound and connected or a new connection reaches
    /// Connected, and with false when no connection file exists for unityPid. It faults on an
    /// invalid file, a service process that isn't running, or a timeout.
    /// </summary>
    public Task<bool> EnsureUnityCoverageServiceIsConnected(Lifetime lifetime, int unityPid)
    {
      lock (myUnityCoverageServiceConnectionSync)
      {
        // The continuation runs after any outcome of the previous attempt, faults included, on the
        // guarded main-thread scheduler; Unwrap turns the nested result into this attempt's
        // Task<bool>.
        myUnityCoverageServiceConnectionTask = myUnityCoverageServiceConnectionTask
          .ContinueWith(_ =>
          {
            var model = myUnityCoverageServiceModel.Value;
            if (model != null && model.IsBound && model.Connected.Value)
            {
              return Task.FromResult(true);
            }

            return myShellLocks.Tasks.StartNew(myLifetime, Scheduling.MainDispatcher, () =>
            {
              // For example, pid 1234 reads UnityCoverage/ServiceConnections/1234 under the host
              // folder.
              var lastConnectionFilePath = myUnityCoverageServiceConnectionsFolder / unityPid.ToString();
              if (!lastConnectionFilePath.ExistsFile)
              {
                return Task.FromResult(false);
              }

              if (!ConnectionFileReader.TryReadConnectionFile(lastConnectionFilePath, out var pid,
                out var port))
              {
                return Task.FromException<bool>(
                  new Exception($"Invalid Unity Coverage Service connection file: {lastConnectionFilePath}"));
              }

              Process unityServiceProcess;
              try
              {
                unityServiceProcess = Process.GetProcessById(pid);
                // Raising events must be enabled for the Exited handler below to fire.
                unityServiceProcess.EnableRaisingEvents = true;
              }
              catch (Exception e)
              {
                return Task.FromException<bool>(new Exception("Unity Coverage Service process is not running", e));
              }

              // The wait lifetime ends with the caller's lifetime or when the wait task completes.
              // The connection lifetime is independent of the caller and, in this code, ends when
              // the service process exits.
              var waitForConnectionLifetimeDef = Lifetime.Define(lifetime);
              var connectionLifetimeDef = Lifetime.Define(Lifetime.Eternal);

              var dispatcher = new RdDispatcher(myShellLocks);
              var wire = new Client(connectionLifetimeDef.Lifetime, dispatcher, port,
                "Unity Coverage Service Client");
              var serializers = new Serializers(null, null);
              var protocol = new Protocol("DotCoverUnityServiceClient", serializers, new Identities(IdKind.Client),
                dispatcher, wire, connectionLifetimeDef.Lifetime);
              var waitForConnectionTaskCs = new TaskCompletionSource<bool>();
              // The wait ends whether it succeeded, timed out or faulted.
              waitForConnectionTaskCs.Task.ContinueWith(_ => waitForConnectionLifetimeDef.Terminate(),
                CancellationToken.None);

              protocol.Scheduler.Queue(() =>
              {
                var eventHandler = new EventHandler((_, __) => connectionLifetimeDef.Terminate());
                unityServiceProcess.Exited += eventHandler;
                connectionLifetimeDef.Lifetime.AddAction(() => unityServiceProcess.Exited -= eventHandler);

                // If Connected isn't true within WaitForConnectionTimeoutSec seconds the task
                // faults, and the TrySet calls let whichever outcome comes first win.
                waitForConnectionTaskCs.TrySetTimeout(new TimeoutException(
                  $"Failed to connect to Unity Coverage Service within timeout ({WaitForConnectionTimeoutSec} sec)"), TimeSpan.FromSeconds(WaitForConnectionTimeoutSec));

                // Once the connection ends, after the model is unbound, the property goes back to
                // null, which also removes the results subscriptions tied to this model.
                connectionLifetimeDef.Lifetime.AddAction(() => myUnityCoverageServiceModel.SetValue(null));
                var serviceModel = new DotCoverUnityServiceModel(connectionLifetimeDef.Lifetime, protocol);
                myUnityCoverageServiceModel.SetValue(serviceModel);

                // AdviseUntil stops listening after the first true value, keeps waiting on false,
                // and also ends with the wait lifetime.
                serviceModel.Connected.AdviseUntil(waitForConnectionLifetimeDef.Lifetime, connected =>
                {
                  if (!connected)
                  {
                    return false;
                  }

                  waitForConnectionTaskCs.TrySetResult(true);
                  return true;
                });
              });

              return waitForConnectionTaskCs.Task;
            });
          }, myLifetime, TaskContinuationOptions.None, myShellLocks.Tasks.GuardedMainThreadScheduler)
          .Unwrap();

        return myUnityCoverageServiceConnectionTask;
      }
    }

    /// <summary>
    /// Launches the service and returns without waiting for it to connect; failures are logged, not
    /// thrown.
    /// </summary>
    public void StartUnityCoverageService(string unityPath, string args)
    {
      myLogger.Verbose("Starting Unity Coverage Service: " + unityPath + " " + args);

      // The config goes to a fresh temporary file whose path is passed on the service command
      // line.
      var serviceConfigFilePath = FileSystemPath.Parse(Path.GetTempFileName());

      try
      {
        var config = new UnityServiceConfigParameters
        {
          UnityPath = unityPath,
          UnityArgs = args,
          ConnectionsFolderPath = myUnityCoverageServiceConnectionsFolder.FullPath,
          CoverageFilters = myUnityFiltersProvider.GetCoverageFilters(),
          AttributeFilters = myUnityFiltersProvider.GetAttributeFilters()
        };

        UnityServiceConfigFileWriter.Write(serviceConfigFilePath, config);

        var serviceProcessInfo = new ProcessStartInfo
        {
          FileName = ourUnityServicePath,
          Arguments = UnityServiceProcessArgumentsBuilder.Build(serviceConfigFilePath, false),
          CreateNoWindow = true,
          UseShellExecute = false,
        };

        var envVarMutator = CreateUnityServiceEnvVarsMutator();
        var request = JetProcessRuntimeRequest.CreateInternalRuntime(envVarMutator);

        // The start info is patched to run the service on the internal runtime with the
        // environment mutator applied, and a failed patch throws into the catch below.
        var patchedStartInfo = myProcessStartInfoPatcher.Patch(
          JetProcessStartInfo.CopyFrom(serviceProcessInfo), request
        ).GetPatchedInfoOrThrow().ToProcessStartInfo();

        var process = new Process {StartInfo = patchedStartInfo};

        process.Start();

        myLogger.Verbose("Unity Coverage Service started");
      }
      catch (Exception e)
      {
        myLogger.Error(e, "Failed to start Unity Coverage Service");
        // On failure the temporary config file is deleted through CatchIgnore; on success this
        // method doesn't delete it.
        myLogger.CatchIgnore(serviceConfigFilePath.DeleteFile);
      }
    }

    /// <summary>
    /// Passes this process's current values of the log directory and additional probing path
    /// variables to the service process.
    /// </summary>
    private static EnvironmentVariableMutator CreateUnityServiceEnvVarsMutator()
    {
      var logPathEnvVar =
        EnvironmentVariableMutator.Set(
          Logger.JETLOGS_DIRECTORY_ENV_VARIABLE,
          Environment.GetEnvironmentVariable(Logger.JETLOGS_DIRECTORY_ENV_VARIABLE)
        );

      var additionalProbingPathsEnvVar =
        EnvironmentVariableMutator.Set(
          "RIDER_PLUGIN_ADDITIONAL_PROBING_PATHS",
          Environment.GetEnvironmentVariable("RIDER_PLUGIN_ADDITIONAL_PROBING_PATHS")
        );

      return EnvironmentVariableMutator.Sequence(logPathEnvVar, additionalProbingPathsEnvVar);
    }
  }
}
