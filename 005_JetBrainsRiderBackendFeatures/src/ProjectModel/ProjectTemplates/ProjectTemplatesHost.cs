/*
 * Runs the backend side of project template sessions by serving requests from the project
 * templates model. For each new session value, it maps template source directories to SDK keys:
 * the session's own and extra sources go under Unknown, and .NET sources go under their SDK. It
 * then loads templates from that map, publishes them, and installs an expand handler bound to the
 * expanders loaded for that session. Caches are cleaned when the session lifetime ends. Template
 * expansion and solution file creation run as cancelable tasks on the single-threaded UI task
 * executor, and their outcome is returned as result objects that carry an error message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.ActivityTrackingNew;
using JetBrains.Application.I18n;
using JetBrains.Application.Progress;
using JetBrains.Application.platforms;
using JetBrains.Application.platforms.GlobalJson;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.UI.Progress;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.ProjectModel.Extensions;
using JetBrains.ProjectModel.NuGet.TargetFrameworks;
using JetBrains.RdBackend.Common.Features.Discovery;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.MsBuild;
using JetBrains.Rider.Backend.Resources;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.MsBuild;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Events.ProjectModel;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.DataStructures;

using SdkGraph = JetBrains.Util.OneToSetMap<JetBrains.Rider.Model.RdProjectTemplateSdk, JetBrains.Util.FileSystemPath>;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class ProjectTemplatesHost
  {
    [NotNull] private readonly UITaskExecutor myTaskExecutor;
    [NotNull] private readonly MsBuildProjectReader myProjectReader;
    /// <summary>
    /// Materialized once and consulted in order on every expansion, so a later auto parameter
    /// overwrites an earlier one with the same name.
    /// </summary>
    [NotNull] private readonly IReadOnlyCollection<IProjectTemplateAutoParameter> myAutoParameters;
    [NotNull] private readonly UsageStatistics myUsageStatistics;
    [NotNull] private readonly ProjectTemplatesUsagesCollector myUsagesCollector;
    [NotNull] private readonly DotNetTemplatesSdkCache myTemplatesSdkCache;
    [NotNull] private readonly DotNetTemplatesCliExePathCache myTemplatesCliExePathCache;
    /// <summary>
    /// Together with the live settings store, lets each expansion read the .NET Core toolset
    /// currently chosen in settings.
    /// </summary>
    [NotNull] private readonly Lifetime myLifetime;
    [NotNull] private readonly IContextBoundSettingsStoreLive mySettingsStoreLive;
    [NotNull] private readonly RiderApplicationRuntime myRuntime;
    [NotNull] private readonly RiderSolutionManager mySolutionManager;
    [NotNull] private readonly DotNetCoreInstallationsDetector myDotNetCoreInstallationsDetector;

    public const string RelativeSolutionPathParameterName = "RelativeSolutionPath";
    public const string UserParameterName = "UserName";

    public static readonly string[] WellKnownParameters =
      new[] {RelativeSolutionPathParameterName, UserParameterName, "Hosted"};

    /// <summary>
    /// Version 0.0 stands for templates usable with any SDK; Session2 drops it from the installed
    /// SDK list.
    /// </summary>
    public static readonly RdProjectTemplateSdk AnyNetSdk = new RdProjectTemplateSdk(0, 0);
    /// <summary>
    /// Version -1.-1 keys the session's own sources and the extra template sources, which are not
    /// tied to one SDK.
    /// </summary>
    public static readonly RdProjectTemplateSdk Unknown = new RdProjectTemplateSdk(-1, -1);

    public ProjectTemplatesHost(
      Lifetime lifetime,
      ILogger logger,
      UITaskExecutor taskExecutor,
      ProjectTemplatesModel projectTemplatesModel,
      MsBuildProjectReader projectReader,
      IEnumerable<IProjectTemplateAutoParameter> autoParameters,
      UsageStatistics usageStatistics,
      ProjectTemplatesUsagesCollector usagesCollector,
      DotNetTemplatesIntegration integration,
      DotNetTemplateSource dotNetTemplateSource,
      DotNetTemplatesSdkCache templatesSdkCache,
      DotNetTemplatesCliExePathCache templatesCliExePathCache,
      IEnumerable<IDotNetTemplateSource> templateSources,
      RiderTargetFrameworkProvider targetFrameworkProvider,
      ISettingsStore settingsStore,
      RiderApplicationRuntime runtime,
      RiderSolutionManager solutionManager,
      DotNetCoreInstallationsDetector dotNetCoreInstallationsDetector)
    {
      myTaskExecutor = taskExecutor;
      myProjectReader = projectReader;
      // Copied to a list so the injected sequence is enumerated only once.
      myAutoParameters = autoParameters.ToList();
      myUsageStatistics = usageStatistics;
      myUsagesCollector = usagesCollector;
      myTemplatesSdkCache = templatesSdkCache;
      myTemplatesCliExePathCache = templatesCliExePathCache;
      myRuntime = runtime;
      mySolutionManager = solutionManager;
      myDotNetCoreInstallationsDetector = dotNetCoreInstallationsDetector;
      myLifetime = lifetime;
      // Bound application-wide for the component lifetime, so settings read at expansion time
      // reflect current values.
      mySettingsStoreLive = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      
      // A toolset refresh updates the runtime toolset and, only when a solution is open, the
      // solution toolset as well.
      projectTemplatesModel.RefreshToolset.Advise(lifetime, () =>
      {
        myRuntime.Refresh.Fire(Unit.Instance);

        var solution = mySolutionManager.CurrentSolution;
        solution?.GetComponent<RiderSolutionToolset>().Refresh();
      });
      
      projectTemplatesModel.GetCliPathForInstallMaui.Set(sdk => GetCliPath(sdk));

      var templateSourceList = templateSources.ToList();

      // The callback runs for each new session value, with a lifetime that ends when the session
      // is replaced or the component dies; cleanups registered on it fire at that point.
      projectTemplatesModel.Session.View(lifetime, (sessionLifetime, session) =>
      {
        if (session == null)
          return;

        var sdkGraph = new SdkGraph();
        foreach (var path in session.TemplateSources.Select(x => FileSystemPath.TryParse(x.Location)))
          sdkGraph.Add(Unknown, path);

        // The keys of this map are also the SDK list published to the session, so each SDK with
        // entries appears there once per key.
        var dotNetSdkToEntries = dotNetTemplateSource.ProcessSession(session.CreatingNewSolution);
        foreach (var (key, entries) in dotNetSdkToEntries)
        {
          foreach (var path in entries)
            sdkGraph.Add(key.Sdk, path);
        }

        session.Sdks.SetValue(dotNetSdkToEntries.Keys.Select(x => x.Sdk).ToList());

        foreach (var templateSource in templateSourceList)
        foreach (var path in templateSource.GetSources(session.CreatingNewSolution))
          sdkGraph.Add(Unknown, path);

        // Starts empty so that if loading throws, the expand handler is still installed and
        // reports that the template no longer exists.
        var projectTemplateExpanders = new List<IProjectTemplateExpander>();
        List<RdProjectTemplatePlatform> views;
        try
        {
          var templates = integration.LoadTemplates(sdkGraph, session.CreatingNewSolution, session.UseCachedTemplates);
          views = templates.View.ToList();
          projectTemplateExpanders = templates.Expanders.ToList();
        }
        catch (UnauthorizedAccessException ex)
        {
          // On an access failure the template list is replaced by a single placeholder category
          // carrying the message, and the exception is logged silently; other failures are logged
          // as errors.
          views = BuildEngineProblemInfo(Strings._NUnlockDirectoryAndRestartRiderToFix_Text.Format(ex.Message.NON_LOCALIZABLE()));
          logger.LogExceptionSilently(ex);
        }
        catch (Exception ex)
        {
          views = BuildEngineProblemInfo(ex.Message.NON_LOCALIZABLE());
          logger.Error(ex);
        }

        // The handler captures this session's expanders, so commands from a replaced session
        // cannot reach a newer session's templates.
        session.ExpandProjectTemplate.Set(command => ExpandProjectTemplateHandler(projectTemplateExpanders, command));
        session.Templates.SetValue(views);

        sessionLifetime.OnTermination(integration.Cleanup);
        sessionLifetime.OnTermination(myTemplatesSdkCache.Cleanup);
      });
      
      projectTemplatesModel.Session2.View(lifetime, (sessionLifetime, session) =>
      {
        if (session == null)
          return;

        // Unlike the first session kind, the whole SourcesKey is kept as the key rather than only
        // its SDK.
        var sdkGraph = new OneToSetMap<SourcesKey, FileSystemPath>();
        foreach (var path in session.TemplateSources.Select(x => FileSystemPath.TryParse(x.Location)))
          sdkGraph.Add(new SourcesKey(null, Unknown), path);

        // Null for a new solution or when no solution is open.
        session.SolutionToolsetInfo.SetValue(BuildSolutionToolsetInfo(session));

        // The range 0.0 to int.MaxValue.0 asks for every installed .NET Framework version;
        // Distinct removes repeats, and an empty result makes the placeholder data non-null.
        var fullFrameworkReferenceAssemblies = targetFrameworkProvider.GetVersions(true, FrameworkIdentifier.NetFramework, Version.Parse("0.0"), Version.Parse($"{int.MaxValue}.0"));
        var installedFrameworks = fullFrameworkReferenceAssemblies.Distinct().ToList();
        session.InstalledFullTargetFrameworks.SetValue(installedFrameworks);
        session.NoFullTargetFrameworkData.SetValue(BuildNoFullTargetFrameworkData(installedFrameworks.IsEmpty()));

        var dotNetSdkToEntries = dotNetTemplateSource.ProcessSession(session.CreatingNewSolution);
        // AnyNetSdk (0.0) is not a real installation, so it is excluded; for example, keys 0.0,
        // 6.0 and 8.0 publish 6.0 and 8.0.
        session.InstalledSdks.SetValue(dotNetSdkToEntries.Keys.Select(x => x.Sdk).Except(AnyNetSdk).ToList());
        foreach (var (key, entries) in dotNetSdkToEntries)
        {
          foreach (var path in entries)
            sdkGraph.Add(key, path);
        }

        foreach (var templateSource in templateSourceList)
        foreach (var path in templateSource.GetSources(session.CreatingNewSolution))
          sdkGraph.Add(new SourcesKey(null, Unknown), path);

        // On failure both lists stay empty, so the session gets no templates and no problem
        // message, only a log entry.
        var views = new List<RdProjectTemplate2>();
        var projectTemplateExpanders = new List<IProjectTemplateExpander>();
        try
        {
          var (loadedViews, loadedExpanders) = 
            integration.LoadTemplatesRaw(sessionLifetime, sdkGraph, session.CreatingNewSolution, session.UseCachedTemplates);
          views = loadedViews.ToList();
          projectTemplateExpanders = loadedExpanders.ToList();
        }
        catch (UnauthorizedAccessException ex)
        {
          logger.LogExceptionSilently(ex);
        }
        catch (Exception ex)
        {
          logger.Error(ex);
        }

        session.ExpandProjectTemplate.Set(command => ExpandProjectTemplateHandler(projectTemplateExpanders, command));
        session.TemplatesRaw.SetValue(views);

        sessionLifetime.OnTermination(integration.Cleanup);
        sessionLifetime.OnTermination(myTemplatesSdkCache.Cleanup);
        // This session kind also uses the CLI path cache, so it is cleaned here as well.
        sessionLifetime.OnTermination(myTemplatesCliExePathCache.Cleanup);
      });

      projectTemplatesModel.ExpandSolutionFile.Set(ExpandSolutionFileHandler);
    }

    [CanBeNull]
    private RdNoFullTargetFrameworkData BuildNoFullTargetFrameworkData(bool isEmptyFrameworks)
    {
      if (!isEmptyFrameworks)
        return null;
      
      return new RdNoFullTargetFrameworkData(
        TargetFrameworkParameter.GetNoTargetFrameworksMessage(),
        TargetFrameworkParameter.GetNoTargetFrameworksLink(),
        TargetFrameworkParameter.GetNoTargetFrameworksLinkMessage(),
        TargetFrameworkParameter.GetNoTargetFrameworksLinkMessageAdditions());
    }

    [CanBeNull]
    private RdSolutionToolsetInfo BuildSolutionToolsetInfo([NotNull] RdProjectTemplateSession2 session)
    {
      // Toolset information only describes an existing solution, so new-solution sessions get
      // none.
      var solution = mySolutionManager.CurrentSolution;
      if (session.CreatingNewSolution || solution == null)
        return null;

      var cliSdk = solution.GetComponent<RiderSolutionToolset>().GetDotNetCoreToolset();
      
      var globalJson = GlobalJsonParser.FindAndParse(solution.SolutionDirectory);
      // Null when global.json is absent or equals the default model. False only for the Disable
      // policy, and true for any other policy.
      var isRollForwardEnabled = globalJson.Equals(GlobalJsonModel.Default)
        ? default(bool?)
        : globalJson.RollForward is not GlobalJsonRollForwardPolicy.Disable;

      // The SDK is reduced to major.minor, and both the folder and the SDK are null when no
      // toolset or no SDK is resolved.
      return new RdSolutionToolsetInfo(
        cliSdk?.Cli.InstallationFolder.NativePath, 
        cliSdk?.Sdk == null 
          ? null 
          : new RdProjectTemplateSdk(cliSdk.Sdk.Version.Major, cliSdk.Sdk.Version.Minor), 
        isRollForwardEnabled);
    }

    /// <summary>
    /// The template view expects platforms and categories, so the message is wrapped as one
    /// category, "Templates Problem", inside one platform, "Projects".
    /// </summary>
    private static List<RdProjectTemplatePlatform> BuildEngineProblemInfo([NotNull] string message)
    {
      return new List<RdProjectTemplatePlatform>
      {
        new (
          "Projects",
          new List<RdProjectTemplateCategory>
          {
            new (
              "Templates Problem",
              new RdTemplateEngineProblemMessage(message))
          })
      };
    }

    private string GetCliPath(RdProjectTemplateSdk sdk)
    {
      // The runtime's own CLI is tried before detected installations; Distinct drops repeats and
      // WhereNotNull drops a missing runtime toolset.
      var installations = myDotNetCoreInstallationsDetector
        .DetectSdkInstallations(InteractionContext.SolutionContext)
        .Prepend(myRuntime.GetDotNetCoreToolset()?.Cli)
        .Distinct()
        .WhereNotNull();
      // Each installation is identified by its highest SDK; for example, an installation with
      // 6.0.100 and 7.0.200 counts as 7.0, so a request for 6.0 does not match it. Returns an
      // empty string when nothing matches.
      foreach (var installation in installations.Where(installation => !installation.Sdks.IsEmpty()))
      {
        var targetSdkVersion = installation.Sdks.Max(s => s.Version);
        if (new RdProjectTemplateSdk(targetSdkVersion.Major, targetSdkVersion.Minor).Equals(sdk))
          return installation.ExePath.ToNativeFileSystemPath().FullPath;
      }

      return string.Empty;
    }

    [NotNull]
    private RdExpandProjectTemplateResult ExpandProjectTemplateHandler(
      [NotNull] IReadOnlyCollection<IProjectTemplateExpander> templateExpanders,
      [NotNull] RdExpandProjectTemplateCommand command)
    {
      // An expander carries either Template or Template2, and the one that is set supplies the id
      // and SDK; the first expander matching both wins.
      var expander = templateExpanders.FirstOrDefault(
        x => (x.Template?.Id ?? x.Template2.Id) == command.Id &&
             Equals(x.Template?.Sdk ?? x.Template2.Sdk, command.Sdk));
      
      if (expander == null)
        return new RdExpandProjectTemplateResult(null, $"Template {command.Id} for {command.Sdk.Major}.{command.Sdk.Minor} does not exist anymore");

      // Usage is recorded before expansion runs, so failed expansions are counted too.
      myUsageStatistics.TrackActivity("ProjectTemplates", expander.Template?.Id ?? expander.Template2.Id);
      myUsagesCollector.LogTemplateExpanded(expander.Template?.Id ?? expander.Template2.Id);
      
      var logger = Logger.GetLogger<ProjectTemplatesHost>(); 
      logger.Info($"Expand project template {command.Id} for {command.Sdk.Major}.{command.Sdk.Minor}...");

      // The task lambda fills these, and they are inspected right after ExecuteTask returns.
      ExpandResult? result = null;
      ExpandException? exception = null;

      // Null for expanders of other kinds; both caches below are queried with this value.
      var templateInfo = (expander as DotNetProjectTemplateExpander)?.TemplateInfo;

      myTaskExecutor.SingleThreaded.ExecuteTask(
        Strings.ExpandingProjectTemplate_Text,
        TaskCancelable.Yes,
        indicator =>
        {
          indicator.TaskName = Strings.ExpandingProjectTemplateDots_Text;
          try
          {
            var name = command.Name;
            var directory = FileSystemPath.TryParse(command.Location);
            // ToDictionary throws on duplicate parameter names; the two well-known parameters then
            // overwrite any values the client sent under those names.
            var parameters = command.Parameters.ToDictionary(x => x.Name, x => x.Value);
            parameters[RelativeSolutionPathParameterName] = command.RelativeSolutionPath;
            parameters[UserParameterName] = Environment.UserName;
            var dotNetCoreToolset = BuildToolUtils.GetDotNetCoreToolsetFromSettings(
              myLifetime, mySettingsStoreLive, myDotNetCoreInstallationsDetector);

            // An explicit CLI path is passed only when the cache holds a non-empty path that
            // differs from the CLI of the toolset chosen in settings.
            var dotnetCliExecutablePath = myTemplatesCliExePathCache.Get(templateInfo);
            if(dotnetCliExecutablePath.IsNotEmpty && 
               dotNetCoreToolset?.Cli.ExePath != dotnetCliExecutablePath)
              parameters["DotnetCliExecutablePath"] = dotnetCliExecutablePath.FullPath;

            // Each auto parameter sees the parameters gathered so far, including earlier auto
            // values; a null value leaves the dictionary unchanged.
            foreach (var parameter in myAutoParameters)
            {
              var parameterValue = parameter.GetValue(directory, parameters);
              if (parameterValue == null)
                continue;

              parameters[parameter.Name] = parameterValue;
            }

            result = expander.Run(name, directory, parameters, indicator);

          }
          catch (ExpandException ex)
          {
            // Only ExpandException is captured and turned into a message for the client.
            exception = ex;
          }
        });

      if (exception != null)
        return new RdExpandProjectTemplateResult(null, exception.Message);

      // Reached when the task ended without Run assigning a result.
      if (result == null)
        return new RdExpandProjectTemplateResult(null, "Internal error during template expansion");

      var sdk = myTemplatesSdkCache.Get(templateInfo);
      // An update is offered only for a real SDK (major above zero) that the cache does not report
      // as the latest; for example, a cached 0.0 never offers one.
      var canUpdate = sdk.Major > 0 && !myTemplatesSdkCache.IsLatest(sdk);
     
      var solutionFiles = result.ProjectFiles.Select(x => x.FullPath).ToList();
      var filesToOpen = result.FilesToOpen.ToList();
      var postProcessParameters = new RdPostProcessParameters(result.Reformat, result.Parameters);

      return new RdExpandProjectTemplateResult(
        new RdExpandProjectTemplateInfo(solutionFiles, filesToOpen, result.Restore, canUpdate, postProcessParameters), 
        null);
    }

    private RdExpandSolutionFileResult ExpandSolutionFileHandler(RdExpandSolutionFileCommand command)
    {
      // Parse, not TryParse, followed by an absolute-path assertion, so the location must be a
      // valid absolute path.
      var directory = FileSystemPath.Parse(command.Location);
      directory.AssertAbsolute();

      string error = null;
      myTaskExecutor.SingleThreaded.ExecuteTask(
        Strings.CreatingSolutionFile_Text,
        TaskCancelable.Yes,
        indicator =>
        {
          try
          {
            indicator.TaskName = Strings.CollectingProjectsInformation_Text;
            // Project files are read into project descriptors first, because the solution file is
            // generated from those descriptors.
            var projectModelFiles = command.ProjectFiles.Select(x => x.ParseVirtualPathSafe(InteractionContext.SolutionContext)).ToList();
            var projects = myProjectReader.ReadProjectDefinitionDescriptors(projectModelFiles, null);

            indicator.TaskName = Strings.GeneratingSolutionFile_Text;
            var fileToCreate = directory.Combine(command.Name);
            var entries = command.SolutionFiles.Select(x => FileSystemPath.TryParse(x)).ToList();
            SolutionFileBuilder.Create(fileToCreate, projects, entries);
          }
          catch (Exception ex)
          {
            // Any failure becomes the returned error text; a null error means the solution file
            // was created.
            error = ex.Message.NON_LOCALIZABLE();
          }
        });

      return new RdExpandSolutionFileResult(error);
    }
  }
}
