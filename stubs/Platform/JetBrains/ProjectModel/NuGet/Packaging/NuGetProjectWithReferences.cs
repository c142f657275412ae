// Stand-in for the vendor platform's NuGetProjectWithReferences: a project with the packages it
// references and whether it references them as PackageReference items.
using NuGet.Packaging;

namespace JetBrains.ProjectModel.NuGet.Packaging
{
  public sealed record NuGetProjectWithReferences(IProject Project, PackageReference[] PackageReferences, bool IsIntegratedProject);
}
