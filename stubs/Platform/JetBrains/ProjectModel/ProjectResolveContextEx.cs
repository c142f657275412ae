// Stand-in for the vendor platform's resolve contexts of projects: a project, in one of its target frameworks.
using JetBrains.Metadata.Reader.API;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  public static class ProjectResolveContextEx
  {
    public static IModuleReferenceResolveContext GetResolveContext(this IProject project, TargetFrameworkId targetFrameworkId = null) =>
      new ProjectResolveContext(project, targetFrameworkId ?? (project.TargetFrameworkIds.Count > 0 ? project.TargetFrameworkIds[0] : null));

    private sealed record ProjectResolveContext(IProject Project, TargetFrameworkId TargetFrameworkId) : IModuleReferenceResolveContext;
  }
}
