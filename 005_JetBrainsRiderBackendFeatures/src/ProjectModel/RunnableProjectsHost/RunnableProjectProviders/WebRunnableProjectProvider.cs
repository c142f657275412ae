/*
 * Builds a launch description for a non-.NET Core web project: on Windows it starts IIS Express,
 * and on other platforms it starts the XSP server from the solution's Mono runtime.
 * CreateRunnableProject applies a chain of filters and returns null, with a trace message, for any
 * project it cannot describe. Once the filters pass, a server binary that cannot be found still
 * yields a project with no outputs that carries the lookup's reason text. The settings store bound
 * in the constructor feeds the IIS Express path lookup. The start URL and the automatic-port flag
 * are passed on as custom properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Settings;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.MsBuild;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.WebApplications;
using JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.ProjectInitializers;
using JetBrains.Rider.Backend.Features.Web;
using JetBrains.Rider.Backend.Features.Web.Options;
using JetBrains.Rider.Backend.Features.Web.WebServerPathFinders;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.IisConfiguration;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  /// <summary>
  /// Registered per solution and only inside the web PSI zone; it answers only for full-framework
  /// web projects.
  /// </summary>
  [SolutionComponent]
  [ZoneMarker(typeof(IWebPsiLanguageZone))]
  public class WebRunnableProjectProvider : IRunnableProjectProvider
  {
    private readonly RiderSolutionToolset myRiderSolutionToolset;
    private readonly ILogger myLogger;
    private readonly IisProjectInintializer myIisProjectInintializer;
    /// <summary>
    /// Live view of settings bound to this solution's data context; the IIS Express binary lookup
    /// reads it on every call.
    /// </summary>
    private readonly IContextBoundSettingsStore myContextBoundSettingsStore;

    /// <summary>
    /// .NET Core projects are rejected even when they are web projects; any other project qualifies
    /// if it is a web project or a web application.
    /// </summary>
    public static bool IsWebRunnableProject([NotNull] IProject project)
    {
      if (project.IsDotNetCoreProject()) return false;
      return project.IsWebProject() || project.IsWebApplication();
    }

    public WebRunnableProjectProvider(Lifetime lifetime, ILogger logger,
      IisProjectInintializer iisProjectInintializer, RiderSolutionToolset riderSolutionToolset, ISettingsStore settingsStore,
      ISolution solution)
    {
      myRiderSolutionToolset = riderSolutionToolset;
      myIisProjectInintializer = iisProjectInintializer;
      myLogger = logger;
      // The binding is tied to the given lifetime, so settings changes are seen until the lifetime
      // ends.
      myContextBoundSettingsStore = settingsStore.BindToContextLive(lifetime, ContextRange.Smart(solution.ToDataContext()));
    }

    public RunnableProject CreateRunnableProject(IProject project, string name, string fullName, IconModel icon)
    {
      // The type test also fails for null build settings, which is what the trace message reports.
      if (!(project.ProjectProperties.BuildSettings is ManagedProjectBuildSettings))
      {
        myLogger.Trace($"{name}: Project build settings are null, return null");
        return null;
      }

      // This flag decides whether the folder (Location) or the project file is reported, and it
      // lets web projects skip the OutputType check below.
      var isKnownWebProject = project.IsWebProject();
      
      if (!IsWebRunnableProject(project))
      {
        myLogger.Trace($"{name}: Project is not a Web Project. Core={project.IsDotNetCoreProject()}, return null");
        return null;
      }

      var projectFile = isKnownWebProject ? project.Location : project.ProjectFileLocation;
      var customProperties = new List<CustomAttribute>();
      var projectOutputs = new List<ProjectOutput>();

      var projectTfm = project.TargetFrameworkIds.ToList();
      // Zero frameworks and two or more are both rejected; with two, the trace lists them joined
      // by ';'.
      if (projectTfm.Count != 1)
      {
        myLogger.Trace($"{name}: Project with multiple target frameworks [{projectTfm.Select(x => x.PresentableString).AggregateString(";")}] is not supported, return null");
        return null;
      }

      var targetFrameworkId = projectTfm[0];
      var projectConfiguration = project.ProjectProperties.TryGetConfiguration<IManagedProjectConfiguration>(targetFrameworkId);

      if (projectConfiguration == null)
      {
        myLogger.Trace($"{name}: Project has no managed configuration, return null");
        return null;
      }

      // A web application whose output is not WINEXE is rejected unless IsWebProject also holds.
      if (projectConfiguration.OutputType != ProjectOutputType.WINEXE && !isKnownWebProject)
      {
        myLogger.Trace($"{name}: Project build settings OutputType = {projectConfiguration.OutputType}, return null");
        return null;
      }

      // These properties are read before the platform split but are only used in the XSP branch.
      var startAction = projectConfiguration.PropertiesCollection.GetReadOnlyValueSafe("StartAction");
      var startUrl = projectConfiguration.PropertiesCollection.GetReadOnlyValueSafe("StartExternalURL");
      var startPageUrl = projectConfiguration.PropertiesCollection.GetReadOnlyValueSafe("StartPageUrl");

      if (PlatformUtil.IsRunningUnderWindows)
      {
        var useIisExpress64BitProjectProperty = project.GetUniqueRequestedProjectProperty("Use64BitIISExpress");
        // Trimming and lowercasing make " True " select Only64Bit; a missing property (null) or
        // any other text falls to Any.
        var iisExpress64BitPropertyValue = useIisExpress64BitProjectProperty?.Trim().ToLowerInvariant();
        IisExpressKind iisExpressKind;
        switch (iisExpress64BitPropertyValue)
        {
          case "true":
            iisExpressKind = IisExpressKind.Only64Bit;
            break;
          case "false":
            iisExpressKind = IisExpressKind.Only32Bit;
            break;
          default:
            iisExpressKind = IisExpressKind.Any;
            break;
        }

        var iisExpressPath = IisExpressSettingsEx.GetIisExpressBinaryPath(myContextBoundSettingsStore, iisExpressKind, out var reasonIfEmpty);

        if (iisExpressPath.IsEmpty)
        {
          myLogger.Trace("IIS Express not found: {0}", reasonIfEmpty);

          // Unlike the earlier filters, this does not return null: the project comes back with no
          // outputs, and the lookup's reason goes in the data argument.
          return new RunnableProject(name, fullName, projectFile.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix), CommonRunnableProjectKinds.Web, new List<ProjectOutput>(), new List<EnvironmentVariable>(), reasonIfEmpty, customProperties);
        }
        var args = new List<string>();
        // The config path sits under the solution's .idea/config folder with Unix separators, e.g.
        // /config:C:/Src/App/.idea/config/applicationhost.config; the site name is the project
        // name.
        args.Add($"/config:{project.GetSolution().SolutionDirectory.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix)}/.idea/config/applicationhost.config");
        args.Add($"/site:{name}");
        args.Add("/apppool:Clr4IntegratedAppPool");

        projectOutputs.Add(ProjectOutputBuilder.Create(
          targetFrameworkId: targetFrameworkId.ToRdTargetFrameworkInfo(),
          executablePath: iisExpressPath.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
          arguments: args,
          workingDirectory: iisExpressPath.Directory.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
          treatAsExternal: ""));

        // Config generation is invoked before the stored IIS URL is read below; the URL itself
        // comes from the project mark, not from this method.
        myIisProjectInintializer.GenerateWebProjectConfig(project);

        // NotNull asserts that the project mark exists; without a stored URL, neither the start
        // URL nor the port flag is added.
        var lastGeneratedIisUrl = project.GetProjectMark().NotNull().GetIISUrl();
        if (lastGeneratedIisUrl != null)
        {
          customProperties.Add(new CustomAttribute(ProjectCustomProperties.StartUrl, lastGeneratedIisUrl));
          customProperties.Add(new CustomAttribute(ProjectCustomProperties.PortSetAutomatically, $"{true}"));
        }

        // Only this branch adds the " - IIS Express" suffix; null data marks a usable project.
        return new RunnableProject(
            name + " - IIS Express",
            fullName,
            projectFile.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
            CommonRunnableProjectKinds.Web,
            projectOutputs,
            new List<EnvironmentVariable>(),
            null,
            customProperties);
      }

      // The XSP path is looked up in the solution's Mono runtime; reason is filled when the lookup
      // returns null.
      var xspPath = XspPathFinder.TryGetXspPath(myRiderSolutionToolset.GetMonoRuntime(), out var reason);
      if (xspPath == null)
      {
        // Logs "NULL" when the runtime or its root path is missing.
        myLogger.Trace("XSP not found in Mono: {0} Error message: {1}", myRiderSolutionToolset.GetMonoRuntime()?.RootPath?.FullPath ?? "NULL", reason);

        return new RunnableProject(name, fullName, projectFile.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
          CommonRunnableProjectKinds.Web, new List<ProjectOutput>(), new List<EnvironmentVariable>(), reason,
          customProperties);
      }

      var argsList = new List<string>();
      // XSP listens on loopback at the default port; the start URLs built below use the same
      // address and port, so they must stay in step.
      argsList.Add("--address=127.0.0.1");
      argsList.Add($"--port={WebProjectPropertyUtils.DefaultWebPort}");

      projectOutputs.Add(ProjectOutputBuilder.Create(
        targetFrameworkId: targetFrameworkId.ToRdTargetFrameworkInfo(),
        executablePath: xspPath.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
        arguments: argsList,
        workingDirectory: project.GetOutputFilePath(targetFrameworkId).Directory.Parent.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
        treatAsExternal: ""));

      switch (startAction)
      {
        case "URL" when !startUrl.IsNullOrEmpty():
          customProperties.Add(new CustomAttribute(ProjectCustomProperties.StartUrl, startUrl));
          break;
        case "SpecificPage" when startPageUrl.IsNotEmpty():
          customProperties.Add(new CustomAttribute(ProjectCustomProperties.StartUrl, $"http://127.0.0.1:{WebProjectPropertyUtils.DefaultWebPort}/{startPageUrl}"));
          break;
        case "NoStartPage":
          break;
        default:
          customProperties.Add(new CustomAttribute(ProjectCustomProperties.StartUrl, $"http://127.0.0.1:{WebProjectPropertyUtils.DefaultWebPort}/"));
          break;
      }
      // The port flag is added in every XSP case, NoStartPage included.
      customProperties.Add(new CustomAttribute(ProjectCustomProperties.PortSetAutomatically, $"{true}"));

      return new RunnableProject(
          name,
          fullName,
          projectFile.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
          CommonRunnableProjectKinds.Web,
          projectOutputs, new List<EnvironmentVariable>(),
          null,
          customProperties);
    }

    /// <summary>
    /// This provider hides no project kinds.
    /// </summary>
    public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds { get; } = EmptyList<RunnableProjectKind>.Instance;
  }
}
