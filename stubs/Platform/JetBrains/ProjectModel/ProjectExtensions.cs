// Stand-in for the vendor platform's ProjectExtensions: what a project's properties say of it (its
// namespace, its current target framework).
using System;
using System.Linq;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.ProjectModel
{
  public static class ProjectExtensions
  {
    /// <summary>A C++ project (whose project file is a .vcxproj).</summary>
    public static bool IsProjectNative(this IProject project) =>
      string.Equals(project.ProjectFileLocation.ToNativeFileSystemPath().ExtensionNoDot, "vcxproj", StringComparison.OrdinalIgnoreCase);

    /// <summary>A project on the web SDK, or one whose configurations name a web project type.</summary>
    public static bool IsWebApplication(this IProject project) =>
      project.ProjectProperties.ActiveConfigurations.Configurations.Any(c =>
        string.Equals(c.PropertiesCollection.GetReadOnlyValueSafe("UsingMicrosoftNETSdkWeb"), "true", StringComparison.OrdinalIgnoreCase));

    /// <summary>A JavaScript project of the JavaScript SDK (an .esproj file).</summary>
    public static bool IsEcmaScriptProject(this IProject project) =>
      string.Equals(project.ProjectFileLocation.ToNativeFileSystemPath().ExtensionNoDot, "esproj", StringComparison.OrdinalIgnoreCase);

    /// <summary>A Docker Compose project (a .dcproj file).</summary>
    public static bool IsDockerComposeProject(this IProject project) =>
      string.Equals(project.ProjectFileLocation.ToNativeFileSystemPath().ExtensionNoDot, "dcproj", StringComparison.OrdinalIgnoreCase);

    /// <summary>A web site: a folder of the solution that is a project without a project file.</summary>
    public static bool IsWebProject(this IProject project) => project.ProjectProperties.ProjectKind == ProjectKind.WEB_SITE;

    /// <summary>The namespace of the project's code: its RootNamespace property, else its name.</summary>
    public static string GetDefaultNamespace(this IProject project) =>
      project.ProjectProperties.ActiveConfigurations.Configurations.Select(c => c.PropertiesCollection.GetReadOnlyValueSafe("RootNamespace")).FirstOrDefault(n => !string.IsNullOrEmpty(n)) ?? project.Name;

    /// <summary>The project's target frameworks.</summary>
    public static System.Collections.Generic.IEnumerable<TargetFrameworkScope> GetAllTargetFrameworks(this IProject project) =>
      project.TargetFrameworkIds.Select(id => new TargetFrameworkScope(id));

    /// <summary>The target framework that the IDE shows the project's files for.</summary>
    public static JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId GetCurrentTargetFrameworkId(this IProject project) =>
      project.GetComponent<ProjectContext>().GetCurrentTargetFrameworkId(project, out _);

    /// <summary>A component of the solution that the element belongs to.</summary>
    public static T GetComponent<T>(this IProjectModelElement element) where T : class => element.GetSolution().GetComponent<T>();

    /// <summary>The project of the solution whose project file is at the path; null for none.</summary>
    public static IProject FindProjectByProjectFilePath(this ISolution solution, JetBrains.Util.VirtualFileSystemPath projectFilePath) =>
      System.Linq.Enumerable.FirstOrDefault(solution.GetAllProjects(), project => project.ProjectFileLocation == projectFilePath);

    /// <summary>The project's references to other projects for a target framework (the stand-in project model reads them for all frameworks at once).</summary>
    public static System.Collections.Generic.IEnumerable<IProjectToProjectReference> GetProjectReferences(this IProject project,
      JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId targetFrameworkId) =>
      ((project as JetBrains.ProjectModel.Impl.ProjectImpl)?.ReferencesDescriptor is { } built
        ? built.References.Select(reference => reference.First).OfType<Update.ProjectToProjectReferenceBySearchDescriptor>().Select(descriptor => descriptor.SearchDescriptor.ProjectFileLocation)
        : (project as JetBrains.ProjectModel.Impl.ProjectImpl)?.ProjectReferences ?? System.Array.Empty<JetBrains.Util.VirtualFileSystemPath>())
        .Select(path => new ProjectReference(project, path));

    private sealed class ProjectReference : IProjectToProjectReference
    {
      private readonly IProject myOwner;
      private readonly JetBrains.Util.VirtualFileSystemPath myPath;
      public ProjectReference(IProject owner, JetBrains.Util.VirtualFileSystemPath path) { myOwner = owner; myPath = path; }
      public IProject ResolveResult() => myOwner.GetSolution().GetAllProjects().FirstOrDefault(p => p.ProjectFileLocation.Equals(myPath));
      public IProject GetProject() => myOwner;
      public override string ToString() => myPath.NameWithoutExtension;
    }
  }
}
