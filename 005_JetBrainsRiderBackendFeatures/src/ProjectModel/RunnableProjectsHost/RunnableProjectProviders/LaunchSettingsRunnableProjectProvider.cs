/*
 * Offers a .NET Core SDK project with a Properties/launchSettings.json file as a console-kind
 * runnable project. Each target framework must have a managed configuration with an executable,
 * app-container or library output type. For each framework that passes, the runnable output
 * detector computes an output, and frameworks yielding no output are skipped. If no framework
 * produces an output the method returns null; otherwise one runnable project carries all outputs
 * and is keyed by the project file path.
 */
using System.Collections.Generic;
using JetBrains.Application.platforms;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.LaunchSettings;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  [SolutionComponent]
  public class LaunchSettingsRunnableProjectProvider : IRunnableProjectProvider
  {
    private readonly ILogger myLogger;
    private readonly ProjectRunnableOutputDetector myProjectRunnableOutputDetector;

    public LaunchSettingsRunnableProjectProvider(ILogger logger, ProjectRunnableOutputDetector projectRunnableOutputDetector)
    {
      myLogger = logger;
      myProjectRunnableOutputDetector = projectRunnableOutputDetector;
    }

    public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds { get; } = EmptyList<RunnableProjectKind>.Instance;

    public RunnableProject? CreateRunnableProject(IProject project, string name, string? fullName, IconModel icon)
    {
      // Only the file's existence is checked here, and its contents are not read by this method.
      if (!project.Location.Combine("Properties").Combine("launchSettings.json").ExistsFile)
      {
        myLogger.Trace("Project has no launchSettings.json file, return null");
        return null;
      }

      if (!project.IsDotNetCoreProject())
      {
        myLogger.Trace("Project is not .NET Core SDK project, return null");
        return null;
      }

      var outputs = new List<ProjectOutput>();
      
      // Outputs accumulate in target framework order, with at most one per framework.
      foreach (var targetFrameworkId in project.TargetFrameworkIds)
      {
        var configuration = project.ProjectProperties.TryGetConfiguration<IManagedProjectConfiguration>(targetFrameworkId);

        if (configuration is null)
        {
          myLogger.Trace("There is no managed configuration for {0}", targetFrameworkId);
          continue;
        }
        
        // Libraries pass this filter too, so whether they get an output is left to the detector.
        if (configuration.OutputType is not (ProjectOutputType.CONSOLE_EXE or ProjectOutputType.WIN_EXE or ProjectOutputType.LIBRARY or ProjectOutputType.APPCONTAINER_EXE))
        {
          myLogger.Trace("Project OutputType = {0}, skip configuration", configuration.OutputType);
          continue;
        }

        var projectOutput = myProjectRunnableOutputDetector.CalculateProjectOutput(project, targetFrameworkId, false);
        if (projectOutput != null)
          outputs.Add(projectOutput);
      }
      
      if (outputs.IsEmpty())
      {
        myLogger.Trace("Project outputs is empty, return null");
        return null;
      }

      myLogger.Trace("ConsoleRunnableProjectProvider returned RunnableProject {0}", fullName);
      
      // The path is the normalized project file location rather than the project folder, and no
      // environment variables are attached here.
      return new RunnableProject(name, fullName, FileSystemPathEx.NormalizeSeparators(project.ProjectFileLocation, FileSystemPathEx.SeparatorStyle.Unchanged), RunnableProjectKind.Console, outputs, new List<EnvironmentVariable>(), null, new List<CustomAttribute>());
    }
  }
}
