// Stand-in for the vendor platform's NuGetImplicitVersion: a version of a package that a project gets
// through other packages, with those packages.
using System.Collections.Generic;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.Searching
{
  public sealed record NuGetImplicitVersion(NuGetVersion Version, IReadOnlyList<string> Origins);
}
