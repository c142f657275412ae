/*
 * Turns project locations into Unix-style relative paths for Dockerfile instructions.
 * CalculateProjectStructureForDockerfile works relative to the Dockerfile context path. The COPY
 * lines for a project and the projects it references are written relative to the solution
 * directory. References are walked depth-first, with one shared visited set, so each project is
 * emitted once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Docker.Generation;

public static class DotNetProjectDockerfileContentGeneratorUtils
{
  public record DotNetProjectStructureForDockerfile(
    string ProjectFileName, // Example: MyProject.csproj
    string ProjectFilePath, // Example: MyProjectFolder/MyProject.csproj
    string ProjectDirectoryPath); // Example: MyProjectFolder

  public static DotNetProjectStructureForDockerfile CalculateProjectStructureForDockerfile(IProject project,
    VirtualFileSystemPath dockerfileContextPath)
  {
    var projectFileName = project.ProjectFileLocation.Name;
    
    // Example: project file /work/App/App.csproj with context /work gives ProjectFilePath
    // App/App.csproj and ProjectDirectoryPath App.
    var projectFilePathRelative = project.ProjectFileLocation.MakeRelativeTo(dockerfileContextPath);
    var projectFilePath = projectFilePathRelative.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);
    var projectDirectoryPath = projectFilePathRelative.Parent.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);

    return new DotNetProjectStructureForDockerfile(projectFileName, projectFilePath, projectDirectoryPath);
  }

  /// <summary>
  /// For example:
  ///
  /// COPY ["ConsoleApp1/ConsoleApp1.csproj", "ConsoleApp1/"]
  /// COPY ["ClassLib1/ClassLib1.csproj", "ClassLib1/"]
  /// </summary>
  public static void AppendCopyInstructionsForProjectDependencies(StringBuilder content, IProject project,
    ProjectDependenciesCalculator calculator, HashSet<IProjectMark>? copiedProjects = null)
  {
    // Top-level callers pass no set; recursive calls share this one.
    copiedProjects ??= new HashSet<IProjectMark>();
    var currentProjectMark = project.GetProjectMark();
    // Marking the project before visiting its references stops reference cycles from returning to
    // it.
    copiedProjects.Add(currentProjectMark);

    CopyProject(content, currentProjectMark, project.GetSolution());

    var dependenciesDescriptor = calculator.GetDependenciesDescriptor(project);

    // References that do not resolve to a project are dropped. The query is lazy, so the visited
    // check runs per item during the loop. It therefore skips duplicate references and projects
    // already added by an earlier sibling's recursion.
    var dependencies = dependenciesDescriptor.OutgoingReferences
      .Select(x => x.ResolveResult()?.GetProject())
      .Where(x => x != null)
      .Where(x => !copiedProjects.Contains(x.GetProjectMark()))
      .Cast<IProject>();
    foreach (var dependency in dependencies)
    {
      AppendCopyInstructionsForProjectDependencies(content, dependency, calculator, copiedProjects);
    }
  }

  /// <summary>
  /// This function copy only one project (not dependencies recursively)
  /// For example:
  /// COPY ["ConsoleApp1/ConsoleApp1.csproj", "ConsoleApp1/"]
  /// </summary>
  private static void CopyProject(StringBuilder content, IProjectMark projectMark, ISolution solution)
  {
    // Example: App/App.csproj under the solution directory gives COPY ["App/App.csproj", "App/"].
    // A project file in the solution directory itself has an empty parent, which becomes "." so
    // the target reads "./".
    var projectFilePathRelative = projectMark.Location.MakeRelativeTo(solution.SolutionDirectory);
    var projectFilePath = projectFilePathRelative.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);

    var projectDirectoryPath = projectFilePathRelative.Parent.NormalizeSeparators(FileSystemPathEx.SeparatorStyle.Unix);
    if (projectDirectoryPath.IsEmpty())
    {
      projectDirectoryPath = ".";
    }

    content.AppendLine($"COPY [\"{projectFilePath}\", \"{projectDirectoryPath}/\"]");
  }
}
