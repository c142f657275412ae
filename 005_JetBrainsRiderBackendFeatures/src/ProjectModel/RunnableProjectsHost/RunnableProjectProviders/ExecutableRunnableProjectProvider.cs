/*
 * Turns an executable-type project into a runnable project by reading its DebuggerProjectSystem
 * section from the solution definition. CreateRunnableProject resolves the Executable and
 * StartingDirectory properties against the solution directory, splits the Arguments and
 * Environment values, and packs them into a single project output of the executable kind. The
 * nested Activator only checks the project type guid. A project it accepts can still produce null
 * here when the section or executable is absent or cannot be parsed.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.platforms;
using JetBrains.Diagnostics;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders;
using JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost.Utils;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  [SolutionComponent]
  public class ExecutableRunnableProjectProvider : IRunnableProjectProvider
  {
    public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds { get; } = EmptyList<RunnableProjectKind>.Instance;

    public RunnableProject? CreateRunnableProject(IProject project, string name, string fullName, IconModel icon)
    {
      if (!(project.GetProjectMark() is ProjectMark projectMark && Equals(projectMark.TypeGuid, ProjectTypesGuid.ExecutableProject)))
        return null;

      // When SingleItem yields no section, the project has nothing to run.
      var debuggerProjectSection = projectMark.Definition.GetProjectSections("DebuggerProjectSystem").SingleItem();
      if (debuggerProjectSection == null)
        return null;

      // relative path - relatively to solution
      var executableString = debuggerProjectSection.GetPropertyValues("Executable").FirstOrDefault()?.RemoveQuotes();
      if (executableString == null)
        return null;
      
      // Parsing is wrapped in Logger.CatchIgnore, and a null or empty path ends with null. For
      // example, "bin\app.exe" under the solution directory C:\sln resolves to C:\sln\bin\app.exe.
      var executable = Logger.CatchIgnore(() => FileSystemPath.ParseRelativelyTo(executableString, project.GetSolution().SolutionDirectory.ToNativeFileSystemPath()));
      if (executable.IsNullOrEmpty())
        return null;

      var startingDirectoryString = debuggerProjectSection.GetPropertyValues("StartingDirectory").FirstOrDefault()?.RemoveQuotes();
      var startingDirectory = startingDirectoryString == null ? null : Logger.CatchIgnore(() => FileSystemPath.ParseRelativelyTo(startingDirectoryString, project.GetSolution().SolutionDirectory.ToNativeFileSystemPath()));
 
      var arguments = new List<string>();
      
      var argumentsString = debuggerProjectSection.GetPropertyValues("Arguments");
      // Each value is split on single spaces, so "-v --port 80" becomes three arguments.
      foreach (var s in argumentsString)
        arguments.AddRange(s.Split(' '));

      var environmentVariables = new List<EnvironmentVariable>();
      var environmentString = debuggerProjectSection.GetPropertyValues("Environment");
      foreach (var s in environmentString)
      {
        // A value of "Default", in any letter case, contributes no variables.
        if (s.Equals("Default", System.StringComparison.OrdinalIgnoreCase))
          continue;
        
        // Entries are tab-separated NAME=VALUE items, and only items with exactly one '=' are
        // kept. So "A=1" is added, while "A" or "A=b=c" is dropped.
        var entries = s.Split('\t');
        foreach (var item in entries)
        {
          var pair = item.Split('=');
          if (pair.Length == 2)
            environmentVariables.Add(new EnvironmentVariable(pair[0], pair[1]));
        }
      }

      // Without a StartingDirectory, or when it fails to parse, the executable's folder is used,
      // such as C:\sln\bin in the example above.
      var workingDir = startingDirectory ?? executable.Directory;

      // no TFM or RID here so we need to construct outputs more directly
      var projectOutput = ProjectOutputBuilder.Create(null, executable.FullPath, arguments, workingDir.FullPath, "", null);

      var outputs = new List<ProjectOutput> { projectOutput };

      return new RunnableProject(name, fullName, project.Location.FullPath, RunnableProjectKind.ExecutableProject, outputs, environmentVariables, null, new List<CustomAttribute>());
    }

    [ShellComponent]
    private class Activator : IRunnableProjectActivator
    {
      public bool IsPossibleRunnableProject(IProject project)
      {
        return project.GetProjectMark()?.TypeGuid == ProjectTypesGuid.ExecutableProject;
      }
    }
  }
}
