// Stand-in for the vendor platform's NuGetImplicitPackageIdentity: a package that a project gets
// through other packages (its origins).
using System.Collections.Generic;
using NuGet.Packaging.Core;

namespace JetBrains.ProjectModel.NuGet.ProjectModel
{
  public sealed class NuGetImplicitPackageIdentity
  {
    public NuGetImplicitPackageIdentity(PackageIdentity identity) { Identity = identity; }

    public PackageIdentity Identity { get; }
    public List<PackageIdentity> Origins { get; } = new List<PackageIdentity>();
  }
}
