/*
 * Connects the IDE protocol's IIS Express model to the backend. It prepares ASP.NET Core
 * deployments by resolving the IIS Express executable and the ASP.NET Core Module, generating the
 * application host config and building the start arguments. It also starts a separate worker
 * process for each run session and sends custom DEBUG HTTP requests. The constructor registers
 * every handler on the model. Each entry in RunSessions gets a start handler whose subscriptions
 * live as long as that entry. A session is removed when its host process exits or fails to start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Platform.IisExpressHost;
using JetBrains.Platform.IisExpressHost.Models;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.ProjectInitializers;
using JetBrains.Rider.Backend.Features.Web;
using JetBrains.Rider.Backend.Features.Web.Options;
using WebServerPathFinders = JetBrains.Rider.Backend.Features.Web.WebServerPathFinders;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;
using JetBrains.Util.Networking;
using IisExpressUtils = JetBrains.Rider.Backend.Features.IisIntegration.IisExpressUtils;

namespace JetBrains.Rider.Backend.Features.IisIntegration
{
  [SolutionComponent]
  [ZoneMarker(typeof(IWebPsiLanguageZone))]
  public class IisExpressHost
  {
    /// <summary>
    /// Component lifetime; queued removal of sessions after a process exit runs only while this is
    /// still alive.
    /// </summary>
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly ILogger myLogger;
    /// <summary>
    /// Settings bound live to the solution context in the constructor, so each read sees the
    /// current values.
    /// </summary>
    private readonly IContextBoundSettingsStore mySettings;
    private readonly IisProjectInintializer myIisProjectInitializer;
    private readonly AspNetCoreModulePathFinder myAspNetCoreModulePathFinder;
    private readonly JetBrains.Application.Threading.IShellLocks myShellLocks;
    private readonly JetBrains.Application.Processes.IProcessStartInfoPatcher myProcessStartInfoPatcher;
    private readonly JetBrains.Application.ProcessRunner.IInternalProcessesRegistry myProcessesRegistry;
    private readonly IisExpressModel myIisExpressModel;
    private readonly ShellRdDispatcher myShellRdDispatcher;
    private readonly JetBrains.ProjectModel.Network.ShellCertificateManager myCertificateManager;

    /// <summary>
    /// Names of the environment variables the module reads: module version 1 uses the LAUNCHER_*
    /// pair, version 2 the ANCM_* pair, and both share the prefer-environment flag.
    /// </summary>
    private const string ANCM_LAUNCHER_PATH_VARIABLE = "ANCM_LAUNCHER_PATH";
    private const string ANCM_LAUNCHER_ARGS_VARIABLE = "ANCM_LAUNCHER_ARGS";
    private const string LAUNCHER_PATH_VARIABLE = "LAUNCHER_PATH";
    private const string LAUNCHER_ARGS_VARIABLE = "LAUNCHER_ARGS";
    private const string ANCM_PREFER_ENVIRONMENT_VARIABLES_VARIABLE = "ANCM_PREFER_ENVIRONMENT_VARIABLES";

    /// <summary>
    /// Builds the command line as a chain of space-prefixed switches. For example, config path P,
    /// site "Shop" and pool "Shop AppPool" give ` /config:"P" /site:"Shop" /apppool:"Shop
    /// AppPool"`. Any extra host arguments are appended as they are, after one more space.
    /// </summary>
    private static string GenerateIisExpressStartArguments(FileSystemPath appConfigPath, string siteName, string appPoolName, [CanBeNull] string additionalHostArguments)
    {
      var arguments = new StringBuilder();

      // Each value is wrapped in double quotes so paths and names with spaces stay one argument.
      void AppendArgument(string key, string value) => arguments.AppendFormat(@" /{0}:""{1}""", key, value);

      AppendArgument("config", appConfigPath.FullPath);
      AppendArgument("site", siteName);
      AppendArgument("apppool", appPoolName);
      if (additionalHostArguments != null)
      {
        arguments.AppendFormat(@" {0}", additionalHostArguments);
      }

      return arguments.ToString();
    }

    /// <summary>
    /// Resolves everything needed to launch IIS Express for an ASP.NET Core project. On failure it
    /// returns a null result with a localized message, and on success a result with an empty
    /// message. Throws if the project file path does not map to a project in the solution.
    /// </summary>
    private RdIisExpressPrepareResponse PrepareAspNetCoreIisExpressDeployment(RdAspNetCoreIisExpressDeploymentInfo args)
    {
      bool Is64BitIisForced(JetBrains.ProjectModel.IProject project)
      {
        // Only .NET Framework projects can force 64-bit, through the Use64BitIISExpress property;
        // a missing or non-boolean value counts as false.
        if (!project.GetCurrentTargetFrameworkId().IsNetFramework) return false;
        return project.GetUniqueRequestedProjectProperty("Use64BitIISExpress").ToBool() ?? false;
      }

      var projectFilePath = args.Parameters.ProjectFilePath;
      var projectMark = IisExpressUtils.GetProjectMark(mySolution, projectFilePath).NotNull("Project mark {0} not found in the solution", projectFilePath);
      var project = mySolution.GetProjectByMark(projectMark).NotNull("Project {0} not found in the solution", projectFilePath);

      // The conditional operator binds after ||, so 64-bit is chosen when either the request or
      // the project asks for it. Because of short-circuiting, the project is not consulted when
      // the request already asks for 64-bit.
      var iisExpressKind = args.Parameters.Use64Bit || Is64BitIisForced(project) ? WebServerPathFinders.IisExpressKind.Only64Bit : WebServerPathFinders.IisExpressKind.Only32Bit;

      // An explicit executable override replaces the path from settings for the selected bitness.
      var iisExpressPath = args.Parameters.IisExpressExecutableOverride == null
        ? IisExpressSettingsEx.GetIisExpressBinaryPath(mySettings, iisExpressKind)
        : FileSystemPath.Parse(args.Parameters.IisExpressExecutableOverride);

      myLogger.Info($@"ASP.NET Core Module path request: {$"args.Parameters.Use64Bit = {args.Parameters.Use64Bit}, "}{$"Is64BitIisForced(project) = {Is64BitIisForced(project)}, "}{$"iisExpressKind = {iisExpressKind}, "}IisExpressExecutableOverride = {args.Parameters.IisExpressExecutableOverride.QuoteIfNeeded()}. {$"Result = {iisExpressPath.QuoteIfNeeded()}"}");

      // An empty path means nothing is configured or found; a path to a missing file is rejected
      // as well.
      if (iisExpressPath.IsEmpty || !iisExpressPath.ExistsFile)
      {
        myLogger.Warn($"IIS Express executable ({(args.Parameters.Use64Bit ? "64-bit" : "32-bit")}) not found");
        return new RdIisExpressPrepareResponse(null, string.Format(Strings.IISExpressExecutable_NotFound_Text, args.Parameters.Use64Bit ? "64-bit" : "32-bit"));
      }

      var aspNetCoreModuleVersion = GetAspNetCoreModuleVersion(projectFilePath);
      // Maps the protocol enum onto the path finder's enum; anything other than Version2 selects
      // Version1.
      var aspNetCoreModuleVersion2 = aspNetCoreModuleVersion == RdAspNetCoreModuleVersion.Version2 ? AspNetCoreModulePathFinder.AspNetCoreModuleVersion.Version2 : AspNetCoreModulePathFinder.AspNetCoreModuleVersion.Version1;
      var aspNetCoreModulePath = IisExpressSettingsEx.GetAspNetCoreModulePath(mySettings, myAspNetCoreModulePathFinder, iisExpressKind, aspNetCoreModuleVersion2);
      if (aspNetCoreModulePath.IsEmpty || !aspNetCoreModulePath.ExistsFile)
      {
        // A missing module is reported only when no executable override is given; with an
        // override, preparation continues with the path as resolved.
        if (args.Parameters.IisExpressExecutableOverride == null)
        {
          myLogger.Warn("ASP.NET Core IIS Module not found");
          return new RdIisExpressPrepareResponse(null, Strings.ASPNETCoreIISModuleNotFound_Text);
        }
      }
      var aspNetCoreModulePathFullPath = aspNetCoreModulePath.FullPath;
      if (args.Parameters.IisExpressExecutableOverride == null)
      {
        var iisExpressRootPath = IisExpressSettingsEx.GetIisExpressRootPath(mySettings, iisExpressKind);
        // When the module sits under the IIS Express root, the path is rewritten relative to
        // %IIS_BIN%. For example, root R and module R\sub\m.dll become %IIS_BIN%\sub\m.dll. This
        // is skipped when an override is set.
        if (iisExpressRootPath.IsPrefixOf(aspNetCoreModulePath))
        {
          aspNetCoreModulePathFullPath = Path.Combine("%IIS_BIN%", aspNetCoreModulePath.RemovePrefix(iisExpressRootPath).ToString());
        }
      }

      // Chooses the variable names matching the module version, in the same way as
      // GetAncmEnvironmentParameters.
      var env_aspNetCoreModuleLauncherPath = aspNetCoreModuleVersion2 == AspNetCoreModulePathFinder.AspNetCoreModuleVersion.Version1
        ? LAUNCHER_PATH_VARIABLE
        : ANCM_LAUNCHER_PATH_VARIABLE;
      var env_aspNetCoreModuleLauncherArgs = aspNetCoreModuleVersion2 == AspNetCoreModulePathFinder.AspNetCoreModuleVersion.Version1
        ? LAUNCHER_ARGS_VARIABLE
        : ANCM_LAUNCHER_ARGS_VARIABLE;

      // The in-process model gets a per-project pool, for example "Shop AppPool"; otherwise the
      // shared Clr4IntegratedAppPool is used. The same name goes into both the config and the
      // /apppool switch.
      var appPoolName = args.UseInProcessAspNetCoreHostingModel
        ? string.Concat(project.Name, " AppPool")
        : "Clr4IntegratedAppPool";

      // Launcher path and arguments are written as %NAME% placeholders, for example
      // %ANCM_LAUNCHER_PATH% for version 2, so the real values come from environment variables at
      // launch. Generation is skipped when the request does not ask for a config.
      var appConfigIisExpressPath = myIisProjectInitializer.GenerateAspNetCoreConfig(
        iisExpressPath, aspNetCoreModulePathFullPath,
        project, appPoolName,
        launcherPath: string.Concat("%", env_aspNetCoreModuleLauncherPath, "%"),
        launcherArguments: string.Concat("%", env_aspNetCoreModuleLauncherArgs, "%"),
        args,
        skipGeneration: !args.GenerateApplicationHostConfig);

      if (appConfigIisExpressPath == null)
      {
        myLogger.Warn("Cannot generate the configuration file");
        return new RdIisExpressPrepareResponse(null, Strings.CannotGenerateTheConfigurationFile_Text);
      }

      // The executable path is sent with Unix-style separators.
      var result = new RdIisExpressStartParameters(iisExpressPath.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
        GenerateIisExpressStartArguments(appConfigIisExpressPath, project.Name, appPoolName, args.AdditionalHostArguments),
        aspNetCoreModuleVersion);
      return new RdIisExpressPrepareResponse(result, string.Empty);
    }

    /// <summary>
    /// Reads the AspNetCoreModuleName project property, upper-cased so that matching ignores case.
    /// A missing or unrecognized name falls back to Version2.
    /// </summary>
    private RdAspNetCoreModuleVersion GetAspNetCoreModuleVersion(string projectFilePath)
    {
      var projectMark = IisExpressUtils.GetProjectMark(mySolution, projectFilePath).NotNull("Project mark {0} not found in the solution", projectFilePath);
      var project = mySolution.GetProjectByMark(projectMark).NotNull("Project {0} not found in the solution", projectFilePath);
      var aspNetCoreModuleName = project.GetUniqueRequestedProjectProperty("AspNetCoreModuleName")?.ToUpperInvariant();
      switch (aspNetCoreModuleName)
      {
        case "ASPNETCOREMODULE":
          return RdAspNetCoreModuleVersion.Version1;
        case "ASPNETCOREMODULEV2":
          return RdAspNetCoreModuleVersion.Version2;
        default:
          return RdAspNetCoreModuleVersion.Version2;
      }

    }

    /// <summary>
    /// Sends an HTTP request with the custom DEBUG method, using default credentials and the
    /// certificate manager's handler. The lifetime serves as the cancellation token. Any status
    /// code, including an error status, is returned as code and reason phrase rather than thrown.
    /// </summary>
    private  async Task<RdIisExpressDebugResponse> SendDebugRequestAsync(Lifetime cancellationToken, string url)
    {
      var handler = myCertificateManager.CreateHttpClientHandler();
      handler.UseDefaultCredentials = true;
      using (var httpClient = new HttpClient(handler))
      using (var request = new HttpRequestMessage(new HttpMethod("DEBUG"), url))
      using (var response = await httpClient.SendAsync(request, cancellationToken))
        return new RdIisExpressDebugResponse((int) response.StatusCode, response.ReasonPhrase);
    }

    /// <summary>
    /// Starts the worker executable that sits next to this assembly, with its logs in an
    /// IisExpressWorker subfolder of the log folder. It then wires the worker's protocol model into
    /// the session. Everything subscribed here is bound to the session lifetime.
    /// </summary>
    private Task<Unit> OnSessionStart(Lifetime sessionLifetime, RdIisExpressRunSession session, RdIisExpressSessionStartParams args)
    {
      var workerModelPath = GetType().Assembly.GetPath().Directory.Combine("JetBrains.IisExpress.Worker.exe");
      var logFolderPath = Logger.LogFolderPath.Combine("IisExpressWorker");

      myLogger.Info($"Starting IIS Express session {session.Id}");
      myLogger.Info($"IIS Express parameters: {args.IisExpressStartParameters}");
      myLogger.Info($"Web application parameters: {args.ApplicationStartParameters}");

      // Converts the protocol response into the worker's own parameter type, field by field.
      var ancmParameters = GetAncmEnvironmentParameters(args.IisExpressStartParameters.AspNetCoreModuleVersion);
      var ancmEnvironmentParameters = new AncmEnvironmentParameters(ancmParameters.LauncherPathVariableName, ancmParameters.LauncherArgsVariableName, ancmParameters.PreferEnvironmentVariablesVariableName, ancmParameters.ShouldPreferEnvironmentVariables);

      var context = new IisExpressWorkerConnectionContext(args.IisExpressStartParameters, args.ApplicationStartParameters, workerModelPath, logFolderPath, ancmEnvironmentParameters);

      var iisProcess = new IisExpressWorkerExternalProcess(sessionLifetime, myShellLocks, myProcessStartInfoPatcher, Application.Processes.JetProcessRuntimeRequest.CreateDirect(), context, myShellRdDispatcher);
      // Host output is forwarded to the session through the shell dispatcher and only while the
      // session lifetime is alive.
      iisProcess.HostOutputReceived.Advise(sessionLifetime, output => { myShellRdDispatcher.InvokeOrQueue(sessionLifetime, () => session.HostOutput.Fire(output)); });

      return myLogger.CatchAsync(async () =>
      {
        try
        {
          var connection = await iisProcess.RunAsync();

          // If the connection lifetime has already ended, the termination callback cannot be
          // registered and the call returns false, so the start is treated as failed.
          if (!connection.Lifetime.TryOnTermination(() =>
          {
            myLogger.Info($"Terminating IIS Express session {session.Id} due to process exit");
            // Removal is queued under the shell locks and only while the component is alive.
            // Removing the entry ends the per-entry lifetime from View, which tears down this
            // session's subscriptions.
            myLifetime.TryExecute(() =>
            {
              myShellLocks.ExecuteOrQueue(myLifetime, "Remove IIS run session", () =>
              {
                myIisExpressModel.RunSessions.Remove(session.Id);
              });
            });
          }))
            throw new Exception("IIS Express process has been terminated");

          // The host process stays registered for as long as the connection lives.
          myProcessesRegistry.RegisterProcess("IIS Express Host ", connection.ProcessId, true, connection.Lifetime);
          session.IisExpressProcessId.Value = connection.ProcessId;
          var worker = connection.ProtocolModel;
          // Each Next() call ends the lifetime it returned before, so when the worker reports a
          // new process id the previous one is unregistered.
          var workerHostLifetime = new SequentialLifetimes(sessionLifetime);

          void AdviseWorkerHostProcessId(int processId)
          {
            myProcessesRegistry.RegisterProcess("IIS Express Worker", processId, true, workerHostLifetime.Next());
            session.WorkerHostProcessId.Value = processId;
          }

          // The worker's process id and last process info are mirrored into the session model so
          // the IDE can see them.
          worker.WorkerHostProcessId.Advise(sessionLifetime, AdviseWorkerHostProcessId);
          worker.LastProcessInfo.AdviseNotNull(sessionLifetime, workerModel =>
          {
            session.LastProcessInfo.Value = new RdIisExpressHostedProcessInfo(
              workerModel.ProcessId,
              workerModel.ThreadId,
              workerModel.PlatformArchitecture);
          });

          // Application output is copied into the session's AppOutput, keeping the stderr flag.
          worker.ProcessOutput.Advise(sessionLifetime, output => session.AppOutput.Fire(new RdApplicationTextOutput(output.Text, output.IsStdErr)));
          return Unit.Instance;
        }
        catch (Exception ex)
        {
          // The error text is set before the session is removed, and the exception is rethrown so
          // the start call fails.
          session.ErrorMessage.Value = "Error connecting to the process: " + ex.Message;

          myLogger.Info($"Terminating IIS Express session {session.Id} due to process start error");
          myIisExpressModel.RunSessions.Remove(session.Id);

          throw;
        }
      });
    }

    /// <summary>
    /// Installs the start handler for each session added to RunSessions. The call's own lifetime is
    /// ignored and the per-entry session lifetime is used instead.
    /// </summary>
    private void ViewSession(Lifetime sessionLifetime, int sessionId, RdIisExpressRunSession session) =>
      session.Start.Set(lt => args => OnSessionStart(sessionLifetime, session, args));

    /// <summary>
    /// Binds settings, fetches the protocol model and registers every request handler. RunSessions
    /// is viewed for the component lifetime, so sessions that already exist also get start
    /// handlers.
    /// </summary>
    public IisExpressHost(Lifetime lifetime,
      ISolution solution,
      ILogger logger,
      ISettingsStore settingsStore,
      IisProjectInintializer iisProjectInitializer,
      AspNetCoreModulePathFinder aspNetCoreModulePathFinder,
      JetBrains.Application.Threading.IShellLocks shellLocks,
      JetBrains.Application.Processes.IProcessStartInfoPatcher processStartInfoPatcher,
      JetBrains.Application.ProcessRunner.IInternalProcessesRegistry processesRegistry,
      ShellRdDispatcher shellRdDispatcher, JetBrains.ProjectModel.Network.ShellCertificateManager certificateManager)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myLogger = logger;
      mySettings = settingsStore.BindToContextLive(myLifetime, JetBrains.Application.Settings.ContextRange.Smart(solution.ToDataContext()));
      myIisProjectInitializer = iisProjectInitializer;
      myAspNetCoreModulePathFinder = aspNetCoreModulePathFinder;
      myShellLocks = shellLocks;
      myProcessStartInfoPatcher = processStartInfoPatcher;
      myProcessesRegistry = processesRegistry;
      myShellRdDispatcher = shellRdDispatcher;
      myCertificateManager = certificateManager;
      myIisExpressModel = solution.GetProtocolSolution().GetIisExpressModel();

      myIisExpressModel.PrepareAspNetCoreIisExpressDeployment.Set(PrepareAspNetCoreIisExpressDeployment);
      myIisExpressModel.SendDebugRequest.Set(SendDebugRequestAsync);

      myIisExpressModel.RunSessions.View(lifetime, ViewSession);
      myIisExpressModel.GetIisExpressRootDirectory.Set(GetIisExpressRootDirectory);
      myIisExpressModel.GetDefaultAncmHostingModel.Set(GetDefaultAncmHostingModel);
      // Adapter that pulls the module version out of the request.
      myIisExpressModel.GetAncmEnvironmentParameters.Set(it => GetAncmEnvironmentParameters(it.AspNetCoreModuleVersion));
    }

    /// <summary>
    /// Returns null when no IIS Express root is known for the requested bitness.
    /// </summary>
    private string GetIisExpressRootDirectory(RdGetIisExpressRootDirectoryArgs args)
    {
      var iisExpressKind = args.Is64Bit ? WebServerPathFinders.IisExpressKind.Only64Bit : WebServerPathFinders.IisExpressKind.Only32Bit;
      var iisExpressRootPath = IisExpressSettingsEx.GetIisExpressRootPath(mySettings, iisExpressKind);
      return iisExpressRootPath.IsEmpty ? null : iisExpressRootPath.FullPath;
    }

    /// <summary>
    /// Decides the hosting model. An explicit AspNetCoreHostingModel project property wins,
    /// compared without regard to case. Otherwise non-.NET Core targets get OutOfProcess.
    /// </summary>
    private RdAncmHostingModel GetDefaultAncmHostingModel(RdAncmHostingModelRequest request)
    {
      var projectFilePath = request.ProjectFilePath;
      var projectMark = IisExpressUtils.GetProjectMark(mySolution, projectFilePath).NotNull("Project mark {0} not found in the solution", projectFilePath);
      var project = mySolution.GetProjectByMark(projectMark).NotNull("Project {0} not found in the solution", projectFilePath);
      var hostingModel = project.GetUniqueRequestedProjectProperty("AspNetCoreHostingModel")?.ToUpperInvariant();

      switch (hostingModel)
      {
        case "INPROCESS":
          return RdAncmHostingModel.InProcess;
        case "OUTOFPROCESS":
          return RdAncmHostingModel.OutOfProcess;
      }

      var tfm = TargetFrameworkId.Create(request.Tfm);
      if (!tfm.IsNetCoreApp)
      {
        return RdAncmHostingModel.OutOfProcess;
      }

      // For example, a .NET Core 2.1 target gives OutOfProcess, while 2.2 or later gives
      // InProcess.
      return tfm.Version < new Version(2, 2) ? RdAncmHostingModel.OutOfProcess : RdAncmHostingModel.InProcess;
    }

    /// <summary>
    /// Version 1 uses the LAUNCHER_* names and does not prefer environment variables; version 2
    /// uses the ANCM_* names and prefers them.
    /// </summary>
    private RdAncmEnvironmentParametersResponse GetAncmEnvironmentParameters(RdAspNetCoreModuleVersion moduleVersion)
    {
      switch (moduleVersion)
      {
        case RdAspNetCoreModuleVersion.Version1:
          return new RdAncmEnvironmentParametersResponse(
            launcherPathVariableName: LAUNCHER_PATH_VARIABLE,
            launcherArgsVariableName: LAUNCHER_ARGS_VARIABLE,
            preferEnvironmentVariablesVariableName: ANCM_PREFER_ENVIRONMENT_VARIABLES_VARIABLE,
            shouldPreferEnvironmentVariables: false);
        case RdAspNetCoreModuleVersion.Version2:
          return new RdAncmEnvironmentParametersResponse(
            launcherPathVariableName: ANCM_LAUNCHER_PATH_VARIABLE,
            launcherArgsVariableName: ANCM_LAUNCHER_ARGS_VARIABLE,
            preferEnvironmentVariablesVariableName: ANCM_PREFER_ENVIRONMENT_VARIABLES_VARIABLE,
            shouldPreferEnvironmentVariables: true);
        // Any enum value other than the two known versions throws.
        default:
          throw new InvalidOperationException();
      }
    }
  }
}
