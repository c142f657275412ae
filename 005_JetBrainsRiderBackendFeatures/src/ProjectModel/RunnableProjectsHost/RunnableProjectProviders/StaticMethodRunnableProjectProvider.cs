/*
 * Builds a runnable project of kind ProgramRunInOwnProcess for calling static methods from a
 * project's build output. Only .NET Framework target frameworks qualify, and only if they have a
 * managed configuration whose output type is a library, console exe or Windows exe. Each one that
 * qualifies adds an output pointing at the build output file, with no arguments and the output
 * file's folder as the working directory. If none qualify, the result is null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.RdBackend.Common.Features;
using JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost;
using JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders;
using JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost.Utils;
using JetBrains.RdBackend.Common.Features.ProjectModel.TargetFrameworks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  [SolutionComponent]
  public class StaticMethodRunnableProjectProvider : IRunnableProjectProvider
  {
    private readonly ILogger myLogger;

    public StaticMethodRunnableProjectProvider(ILogger logger)
    {
      // An empty list, so this provider hides no runnable project kinds.
      HiddenRunnableProjectKinds = EmptyList<RunnableProjectKind>.Instance;
      myLogger = logger;
    }

    /// <summary>
    /// Walks every target framework of the project and gathers one output per framework that
    /// qualifies.
    /// </summary>
    public RunnableProject CreateRunnableProject(IProject project, string name, string fullName, IconModel icon)
    {
      var projectOutputs = new List<ProjectOutput>();

      foreach (var tfm in project.TargetFrameworkIds)
      {
        // Frameworks other than .NET Framework are logged and skipped.
        if (!tfm.IsNetFramework)
        {
          myLogger.Trace("Call static method from: " + tfm.PresentableString + " not supported yet.");
          continue;
        }

        var projects =
          project.ProjectProperties.TryGetConfiguration<IManagedProjectConfiguration>(tfm);

        if (projects == null)
        {
          myLogger.Trace("There is no managed configuration for {0}", tfm);
          continue;
        }

        // Unlike the run-command path in ProjectRunnableOutputDetector, libraries are accepted
        // here, since a static method can be called from a dll.
        if (projects.OutputType != ProjectOutputType.LIBRARY 
          && projects.OutputType != ProjectOutputType.CONSOLE_EXE
          && projects.OutputType != ProjectOutputType.WIN_EXE
          )
        {
          myLogger.Trace("Project OutputType = {0}, skip configuration", projects.OutputType);
          continue;
        }

        var outputDllFullName = project.GetOutputFilePath(tfm);
        
        // The file path and working directory are normalised to Unix separators, and the argument
        // list is empty.
        projectOutputs.Add(ProjectOutputBuilder.Create(tfm.ToRdTargetFrameworkInfo(),
          outputDllFullName.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
          new List<string>(),
          project.GetOutputFilePath(tfm).Directory.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
          runtimePath: "", configurationAndPlatform: null));
      }

      // Returns null instead of a runnable project with no outputs.
      if (projectOutputs.IsEmpty())
      {
        myLogger.Trace("No project output was found, return null");
        return null;
      }

      myLogger.Trace("StaticMethodRunnableProjectProvider returned RunnableProject {0}", fullName);

      // The runnable project carries no runtime arguments, no environment variables and no extra
      // data.
      var runtimeArguments = new List<CustomAttribute>();
      var environmentVariables = new List<EnvironmentVariable>();
      var runnableProject = new RunnableProject(name, fullName, project.ProjectFileLocation.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix),
        RunnableProjectKind.ProgramRunInOwnProcess, projectOutputs, environmentVariables, data: null, runtimeArguments);

      return runnableProject;
    }

    public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds { get; }
  }
}
