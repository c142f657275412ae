/*
 * Provides runnable projects for WPF projects. A project is rejected unless it is WPF and at least
 * one target framework resolves to a project output. It builds a runnable project of the Wpf kind
 * from those outputs. The provider also exposes the Console and DotNetCore kinds through
 * HiddenRunnableProjectKinds.
 */
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Wpf;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  [SolutionComponent]
  public class WpfRunnableProjectProvider : IRunnableProjectProvider
  {
    /// <summary>
    /// A single shared kind value that every runnable project from this provider is tagged with.
    /// </summary>
    public static readonly RunnableProjectKind WpfRunnableProjectKind = new RunnableProjectKind("Wpf");

    private ILogger myLogger;
    private ProjectRunnableOutputDetector projectOutputDetector;

    public WpfRunnableProjectProvider(ILogger logger, ProjectRunnableOutputDetector projectRunnableOutputDetector)
    {
      myLogger = logger;
      projectOutputDetector = projectRunnableOutputDetector;
      HiddenRunnableProjectKinds = new[]
      {
        CommonRunnableProjectKinds.Console,
        CommonRunnableProjectKinds.DotNetCore
      };
    }

    public RunnableProject CreateRunnableProject(IProject project, string name, string fullName, IconModel icon)
    {
      // For a non-WPF project the method returns null, which means this provider offers nothing
      // for that project.
      if (!project.IsWpfProject())
      {
        myLogger.Trace($"{name}: Project is not a WPF project.");
        return null;
      }
      
      var projectOutputs = new List<ProjectOutput>();
      // One output is computed for each target framework, and frameworks for which the detector
      // returns null are left out.
      foreach (var hostId in project.TargetFrameworkIds)
      {
        var output = projectOutputDetector.CalculateProjectOutput(project, hostId, true);

        if (output != null)
          projectOutputs.Add(output);
      }
      
      // If no framework produced an output, the method returns null rather than a runnable project
      // without outputs.
      if (projectOutputs.IsEmpty())
      {
        myLogger.Trace($"{name}: Project outputs is empty.");
        return null;
      }

      myLogger.Trace($"{name}: WpfRunnableProjectProvider returned RunnableProject.");
        // The runnable project is built with no environment variables, null as the seventh
        // argument and an empty custom attribute list.
        return RunnableProjectBuilder.Create(name, fullName, project.ProjectFileLocation, WpfRunnableProjectKind, projectOutputs, new List<EnvironmentVariable>(), null, new List<CustomAttribute>());
    }
    
    public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds { get; }
  }
}
