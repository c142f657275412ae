/*
 * Builds an IIS application runnable project for a web application on Windows. The project must
 * have exactly one target framework and a managed configuration that produces a library, and its
 * build settings must be managed ones. Its project file must turn IIS on and IIS Express off. The
 * checks run in a fixed order, and the first one that fails logs a trace and returns null. The
 * project file is read as XML only after the project-model checks pass. The resolved IIS URL is
 * passed on as a custom attribute, and the entry's name gets a " - IIS" suffix.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.IisConfiguration;
using JetBrains.Util;
using JetBrains.Util.Text;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  [SolutionComponent]
  [ZoneMarker(typeof(IWebPsiLanguageZone))]
  public class IisApplicationRunnableProjectProvider : IRunnableProjectProvider
  {
    private readonly ILogger myLogger;

    public IisApplicationRunnableProjectProvider(ILogger logger)
    {
      myLogger = logger;
    }

    public RunnableProject? CreateRunnableProject(IProject project, string name, string fullName,
      IconModel? icon)
    {
      if (!project.IsWebApplication())
      {
        myLogger.Trace($"{name}: Project is not a Web Project");
        return null;
      }

      if (!PlatformUtil.IsRunningUnderWindows)
      {
        myLogger.Trace($"{name}: Project isn't running under Windows");
        return null;
      }

      // The ids are put into a list so they can be counted. Once the count is exactly one, the
      // Single call below cannot throw.
      var targetFrameworkIds = project.TargetFrameworkIds.ToList();
      if (targetFrameworkIds.Count != 1)
      {
        myLogger.Trace($"{name}: Project with multiple TFM is not supported");
        return null;
      }

      var config = project.ProjectProperties.TryGetConfiguration<IManagedProjectConfiguration>(
        targetFrameworkIds.Single());

      if (config == null)
      {
        myLogger.Trace($"{name}: Project has no managed configuration");
        return null;
      }

      if (config.OutputType != ProjectOutputType.LIBRARY)
      {
        myLogger.Trace($"{name}: Project output is {config.OutputType}");
        return null;
      }

      // A null BuildSettings also fails this type test, so both a missing value and a non-managed
      // one end here.
      if (!(project.ProjectProperties.BuildSettings is ManagedProjectBuildSettings))
      {
        myLogger.Trace($"{name}: Project build settings are null");
        return null;
      }

      var projectFilePath = project.ProjectFileLocation;
      // Whitespace is kept while loading. A file that cannot be loaded gives null and is rejected
      // below.
      var document = XDocumentUtil.TryLoad(projectFilePath, LoadOptions.PreserveWhitespace);
      if (document == null)
      {
        myLogger.Trace($"{name}: Unable to load project document");
        return null;
      }

      // To continue, UseIIS must be true and UseIISExpress must be false. Any other combination
      // ends here.
      if (!WebProjectPropertyUtils.UseIIS(document) || WebProjectPropertyUtils.UseIISExpress(document))
      {
        myLogger.Trace($"{name}: IIS using is disabled or IIS Express using is enabled");
        return null;
      }

      // The URL comes from the project's IIS URL and its development server port taken together.
      // If the result is null or empty, the project is rejected below.
      var iisUrl = WebProjectPropertyUtils.GetIISUrlOrDefault(WebProjectPropertyUtils.GetIISUrl(document), WebProjectPropertyUtils.GetDevelopmentServerPort(document));

      if (string.IsNullOrEmpty(iisUrl))
      {
        myLogger.Trace($"{name}: IIS url is empty");
        return null;
      }

      // $"{true}" formats as "True", so the header flag is stored as that string.
      var customProperties = new List<CustomAttribute>()
      {
        new(Key.IISUrl, iisUrl),
        new(Key.AddIISHeadersToDotnetWatchLaunchSettings, $"{true}")
      };

      return new RunnableProject($"{name} - IIS", fullName, FileSystemPathEx.NormalizeSeparators(projectFilePath),
        CommonRunnableProjectKinds.IisApplication, new List<ProjectOutput>(), new List<EnvironmentVariable>(), null, customProperties);
    }

    public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds => EmptyList<RunnableProjectKind>.Instance;
  }
}
