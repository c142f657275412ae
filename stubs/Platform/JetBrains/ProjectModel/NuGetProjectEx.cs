// Stand-in for the vendor platform's access to the packages that a project references.
using System.Linq;
using JetBrains.ProjectModel.Assemblies.Interfaces;
using JetBrains.ProjectModel.Impl;

namespace JetBrains.ProjectModel
{
  public static class NuGetProjectEx
  {
    /// <summary>The project's reference to the package (with the version it asks for), null if it has none.</summary>
    public static INugetPackageName GetPackagesReference(this IProject project, NugetId id) =>
      (project as ProjectImpl)?.PackageReferenceVersions.Where(reference => new NugetId(reference.Key).Equals(id))
        .Select(reference => new NugetPackageNameImpl(id, reference.Value)).FirstOrDefault();

    /// <summary>The project's references to packages (with the versions they ask for).</summary>
    public static System.Collections.Generic.IEnumerable<IProjectToPackageReference> GetAllPackagesReferences(this IProject project) =>
      ((project as ProjectImpl)?.PackageReferenceVersions ?? new System.Collections.Generic.Dictionary<string, string>())
        .Select(reference => new JetBrains.ProjectModel.References.Impl.ProjectToPackageReferenceImpl(project, project.TargetFrameworkIds.FirstOrDefault(),
          new JetBrains.ProjectModel.Assemblies.Impl.NuGetLegacyReferenceSpecImpl(reference.Key, reference.Value), project.GetSolution()));
  }
}
