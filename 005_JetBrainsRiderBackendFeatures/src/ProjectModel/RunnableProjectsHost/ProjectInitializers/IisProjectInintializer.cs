/*
 * Produces an IIS Express applicationhost.config under the solution's .idea/config folder from the
 * template that ships beside the IIS Express binary. One entry point handles classic web projects,
 * and the other handles ASP.NET Core projects. Both use a shared skip check and hand the actual
 * writing to IISConfigurationWriter. The skip check looks at an environment variable and the
 * per-project setting from IISSettingsManager. Writing failures are only logged, and the target
 * path is still returned.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.Platform.Lifecycle.OnHostStartupInitializers;
using JetBrains.Rider.Backend.Features.Web;
using JetBrains.Rider.Backend.Features.Web.Options;
using WebServerPathFinders = JetBrains.Rider.Backend.Features.Web.WebServerPathFinders;
using JetBrains.Rider.Backend.Features.Web.Projects;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.ProjectModel.NuGetSupport;
using JetBrains.ProjectModel.NuGetSupport.LogFilters;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.WebSite;
using JetBrains.ProjectModel.Properties.WebSite.AspNetCore;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.ExternalSources.ProjectInitializers;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.IisConfiguration;
using JetBrains.MelbeTra.Psi.Web.Cache;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.ProjectInitializers
{
  /// <summary>
  /// The zone marker ties this component to the web PSI language zone, so it only exists where that
  /// zone is active.
  /// </summary>
  [SolutionComponent]
  [ZoneMarker(typeof(IWebPsiLanguageZone))]
  public class IisProjectInintializer
  {
    private readonly ILogger myLogger;
    private readonly IISSettingsManager myIisSettingsManager;
    private readonly IContextBoundSettingsStore mySettingsStore;
    private readonly IWebConfigCache myWebConfigCache;

    public IisProjectInintializer(Lifetime lifetime,
      ILogger logger,
      IISSettingsManager iisSettingsManager,
      ISettingsStore settingsStore,
      ISolution solution,
      IWebConfigCache webConfigCache)
    {
      myLogger = logger;
      myIisSettingsManager = iisSettingsManager;
      myWebConfigCache = webConfigCache;
      // The store is bound live to the solution context for the component's lifetime, so reads see
      // current solution-level values such as the IIS Express path.
      mySettingsStore = settingsStore.BindToContextLive(lifetime,
        ContextRange.Smart(solution.ToDataContext()));
    }

    /// <summary>
    /// Skipping applies only when the target file already exists, so the first generation always
    /// happens even if the variable or setting asks to skip.
    /// </summary>
    private bool CheckShouldSkipGeneration(FileSystemPath applicationConfigPath, IProject project)
    {
      var disableConfigValue = Environment.GetEnvironmentVariable("RIDER_DISABLE_IIS_EXPRESS_CONFIG");
      // The environment variable matches "true" case-insensitively; for example "TRUE" skips,
      // while "1" or an unset variable does not.
      if (applicationConfigPath.ExistsFile && string.Equals(disableConfigValue, "true", StringComparison.OrdinalIgnoreCase))
      {
        myLogger.Info("Skip config file generation");
        return true;
      }

      if (applicationConfigPath.ExistsFile && myIisSettingsManager.SkipFor(project))
      {
        myLogger.Info("Skip config file generation (settings)");
        return true;
      }

      return false;
    }

    /// <summary>
    /// For a binary at D:\IIS\iisexpress.exe this gives
    /// D:\IIS\config\templates\PersonalWebServer\applicationhost.config.
    /// </summary>
    private static FileSystemPath GetConfigTemplatePath(FileSystemPath iisExpressPath) =>
      iisExpressPath.Directory.Combine("config").Combine("templates").Combine("PersonalWebServer")
        .Combine("applicationhost.config");

    /// <summary>
    /// The path depends only on the solution directory, so every project in a solution targets the
    /// same file.
    /// </summary>
    public static FileSystemPath GetApplicationHostConfigPath(ISolution solution) =>
      solution.SolutionDirectory.ToNativeFileSystemPath().Combine(".idea").Combine("config")
        .Combine("applicationhost.config");

    /// <summary>
    /// Returns null only when no IIS Express binary is found; in every other case, including skips
    /// and failed writes, it returns the config path.
    /// </summary>
    public FileSystemPath GenerateWebProjectConfig(IProject project)
    {
      var iisExpressPath =
        mySettingsStore.GetIisExpressBinaryPath(WebServerPathFinders.IisExpressKind.Any);
      if (iisExpressPath.IsNullOrEmpty())
      {
        myLogger.Info("Cannot prepare IIS Express configuration");
        return null;
      }

      var configTemplatePath = GetConfigTemplatePath(iisExpressPath);
      
      var applicationConfigPath = GetApplicationHostConfigPath(project.GetSolution());
      
      if (CheckShouldSkipGeneration(applicationConfigPath, project))
        return applicationConfigPath;
      
      // Without a project mark there is nothing to read IIS Express properties from, so the
      // existing path is returned untouched.
      var projectMark = project.GetProjectMark();
      if (projectMark == null)
      {
        myLogger.Info("Skip config file generation (the is no project mark for the project)");
        return applicationConfigPath;
      }

      // Projects whose file does not select IIS Express are left alone.
      if (!WebProjectPropertyUtils.UseIISExpress(projectMark))
      {
        myLogger.Info("Skip config file generation (not IIS Express settings in project file)");
        return applicationConfigPath;
      }
      
      // The writer reads the template and writes to the solution-level target; both are passed as
      // virtual paths.
      var writer = new IISConfigurationWriter(applicationConfigPath.ToVirtualFileSystemPath(), configTemplatePath.ToVirtualFileSystemPath());

      // A write failure is logged at Info level and does not change the return value.
      if (!writer.WriteFor(projectMark, out var errorMessage))
        myLogger.Info("Cannot load IIS Configuration: {0}", errorMessage);

      return applicationConfigPath;
    }

    /// <summary>
    /// Builds the ASP.NET Core reader from the deployment info, using the project name as the
    /// application id and the caller's pool name.
    /// </summary>
    private static AspNetCoreSettingsReader CreateAspNetCoreConfigurationReader([NotNull] IProject project,
      [NotNull] string appPoolName, [NotNull] string launcherPath, [NotNull] string launcherArguments, [NotNull] RdAspNetCoreIisExpressDeploymentInfo deploymentInfo,
      [NotNull] string aspNetCoreModulePath)
    {
      var applicationPoolName = appPoolName;
      var appIdString = project.Name;
      // The location path is parsed in the solution interaction context with the safe variant of
      // the virtual path parser.
      var virtualPath = deploymentInfo.LocationPath.ParseVirtualPathSafe(InteractionContext.SolutionContext);
      return new AspNetCoreSettingsReader(applicationPoolName, appIdString, virtualPath,
        launcherPath, launcherArguments, (ushort?) deploymentInfo.SslPort,
        deploymentInfo.ApplicationUrl, deploymentInfo.Authentication.Anonymous,
        deploymentInfo.Authentication.Windows, aspNetCoreModulePath, deploymentInfo.UseInProcessAspNetCoreHostingModel);
    }

    /// <summary>
    /// Unlike the web-project path, the caller supplies the IIS Express path, and every branch
    /// returns the config path even though it is annotated as possibly null.
    /// </summary>
    [CanBeNull]
    public FileSystemPath GenerateAspNetCoreConfig([NotNull] FileSystemPath iisExpressPath,
      [NotNull] string aspNetCoreModulePath, [NotNull] IProject project, 
      [NotNull] string appPoolName, [NotNull] string launcherPath, [NotNull] string launcherArguments,
      [NotNull] RdAspNetCoreIisExpressDeploymentInfo deploymentInfo, bool skipGeneration)
    {
      var configTemplatePath = GetConfigTemplatePath(iisExpressPath);
      
      var applicationConfigPath = GetApplicationHostConfigPath(project.GetSolution());

      // The caller's skipGeneration flag is checked first, so the environment variable and the
      // setting are consulted only when it is false.
      if (skipGeneration || CheckShouldSkipGeneration(applicationConfigPath, project))
        return applicationConfigPath;

      // The web.config cache is read under a read lock, which the cache access is wrapped in here.
      var webConfigData = ReadLockCookie.Execute(()=> myWebConfigCache.GetData(project));

      var writer = new IISConfigurationWriter(applicationConfigPath.ToVirtualFileSystemPath(), configTemplatePath.ToVirtualFileSystemPath());
      var reader = CreateAspNetCoreConfigurationReader(project, appPoolName,
        launcherPath, launcherArguments, deploymentInfo, aspNetCoreModulePath);

      // Failure here is logged as a warning, while the web-project path logs it as info; the
      // config path is returned either way.
      if (!writer.WriteFor(reader, webConfigData, out var errorMessage))
        myLogger.Warn("Cannot load IIS Configuration: {0}", errorMessage);

      return applicationConfigPath;
    }
  }
}
