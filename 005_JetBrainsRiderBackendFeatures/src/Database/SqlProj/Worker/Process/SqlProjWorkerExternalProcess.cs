/*
 * Launches the SQL project worker executable and connects to it through the base external-process
 * framework. The overrides here supply its parts: CreateModel and CreateConnection wrap the
 * protocol, StartScheduler hands back the injected scheduler, and GetProcessStartInfo builds the
 * command line. That command line carries the startup place's paths, the listening port and this
 * process's id. The startup place must be suitable, because reading its paths throws otherwise.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Processes;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.ExternalProcess;
using JetBrains.Rd;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Models;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;
using JetBrains.Util.CommandLineMapper;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.Process;

internal class SqlProjWorkerExternalProcess :
  ProtocolExternalProcess<SqlProjWorkerToBackendModel, SqlProjWorkerConnection>
{
  /// <summary>
  /// Source of the worker's primary and secondary folders; if it is not suitable,
  /// GetProcessStartInfo throws when it reads them.
  /// </summary>
  private readonly SqlProjWorkerStartupPlace myStartupPlace;
  private readonly IScheduler myScheduler;

  public SqlProjWorkerExternalProcess(Lifetime lifetime,
                                      SqlProjWorkerStartupPlace startupPlace,
                                      [NotNull] ILogger logger,
                                      [NotNull] IShellLocks locks,
                                      [NotNull] IProcessStartInfoPatcher processInfoPatcher,
                                      [NotNull] JetProcessRuntimeRequest request,
                                      [NotNull] IInteractionContext interactionContext,
                                      [NotNull] IScheduler scheduler)
    : base(lifetime, logger, locks, processInfoPatcher, request, interactionContext)
  {
    myStartupPlace = startupPlace;
    myScheduler = scheduler;
  }

  protected override string Name => "SqlProjectsHost";

  protected override SqlProjWorkerToBackendModel CreateModel(Lifetime lifetime, IProtocol protocol)
  {
    return new SqlProjWorkerToBackendModel(lifetime, protocol);
  }

  protected override SqlProjWorkerConnection CreateConnection(Lifetime lifetime,
                                                              SqlProjWorkerToBackendModel model,
                                                              IProtocol protocol,
                                                              StartupOutputWriter outputWriter,
                                                              int processId,
                                                              Signal<int> processUnexpectedExited)
  {
    return new SqlProjWorkerConnection(lifetime, model, protocol, outputWriter, processId, processUnexpectedExited);
  }

  /// <summary>
  /// Returns the scheduler given to the constructor instead of creating one for the process
  /// lifetime.
  /// </summary>
  protected override IScheduler StartScheduler(Lifetime processLifetime)
  {
    return myScheduler;
  }

  protected override ProcessStartInfo GetProcessStartInfo(Lifetime lifetime, int port)
  {
    var primaryPath = myStartupPlace.PrimaryPath;
    var secondaryPaths = myStartupPlace.SecondaryPaths.ToArray();

    // The primary path goes first, so a primary P with secondaries [M] reaches the worker as [P,
    // M].
    var all = secondaryPaths.Prepend(primaryPath).ToArray();

    // The executable is expected beside this assembly; both output streams are redirected and no
    // window or shell is used.
    return new ProcessStartInfo
    {
      FileName = GetType().Assembly.GetPath().Directory.Combine("Rider.SqlProj.Worker.exe").FullPath,
      Arguments = PrepareArguments(port, System.Diagnostics.Process.GetCurrentProcess().Id, all),
      RedirectStandardError = true, RedirectStandardOutput = true,
      UseShellExecute = false,
      CreateNoWindow = true
    };
  }

  protected override IDictionary<string, string> GetAdditionalProcessEnvVars()
  {
    // The culture is forwarded only when it is set and not blank; in that case the returned
    // dictionary holds just this one entry, not the base's variables.
    var backendCulture = EnvironmentVariablesUtil.GetEnvironmentVariableWithRenameToPidSpecificName("JET_BACKEND_CULTURE");
    if (string.IsNullOrWhiteSpace(backendCulture))
      return base.GetAdditionalProcessEnvVars();

    return new Dictionary<string, string> { { "JET_BACKEND_CULTURE", backendCulture } };
  }

  protected override bool Shutdown(SqlProjWorkerToBackendModel model)
  {
    return false;
  }

  private static string PrepareArguments(int port, int processId, IReadOnlyList<FileSystemPath> ssdtPaths)
  {
    // Serializes the options into Unix-style arguments; ParentPid carries the backend's own
    // process id and SsdtPaths the ordered path list.
    return CommandLineMapper.CLI.Builder.UnixStyle<global::Rider.SqlProj.Shared.SqlProjWorkerOptions>()
                            .BuildArguments(new global::Rider.SqlProj.Shared.SqlProjWorkerOptions
                            {
                              FrontendPort = port,
                              ParentPid = processId,
                              SsdtPaths = ssdtPaths
                            });
  }
}
