// Stand-in for the vendor platform's MsBuildProject: a project as the MSBuild host evaluated it, one
// part per evaluation (target framework) of its project file.
using System.Collections.Generic;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  public sealed class MsBuildProject
  {
    public MsBuildProject(IProjectMark projectMark, IReadOnlyList<MsBuildProjectPart> parts)
    {
      ProjectMark = projectMark;
      Parts = parts;
    }

    public IProjectMark ProjectMark { get; }
    public VirtualFileSystemPath ProjectFilePath => ProjectMark.Location;
    public IReadOnlyList<MsBuildProjectPart> Parts { get; }
    /// <summary>The target frameworks of the project's parts.</summary>
    public IReadOnlyList<JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId> TargetFrameworkIds =>
      System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(System.Linq.Enumerable.Select(Parts, part => part.TargetFramework), framework => framework != null));
    /// <summary>Whether the project is of the SDK style (it names an SDK, as .NET's projects do).</summary>
    public bool IsDotNetCoreProject() => !string.IsNullOrEmpty(GetPropertyValue("UsingMicrosoftNETSdk"));

    /// <summary>Whether the evaluation gave the project any part.</summary>
    public bool IsLoaded => Parts.Count > 0;
    /// <summary>The property's value in the first part that has it, or null.</summary>
    public string GetPropertyValue(string name)
    {
      foreach (var part in Parts)
        if (part.Properties.TryGetValue(name, out var value)) return value;
      return null;
    }
  }
}
