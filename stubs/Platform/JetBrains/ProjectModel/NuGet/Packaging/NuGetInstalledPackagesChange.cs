// Stand-in for the vendor platform's change of the installed packages: the projects it affects.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.NuGet.Packaging
{
  public sealed record NuGetInstalledPackagesChange(IReadOnlyCollection<IProject> AffectedProjects);
}
