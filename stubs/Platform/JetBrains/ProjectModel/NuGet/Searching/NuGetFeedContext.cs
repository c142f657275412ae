// Stand-in for the vendor platform's NuGetFeedContext: the package sources that a search or an install
// of the solution uses.
using System.Collections.Generic;
using NuGet.Configuration;

namespace JetBrains.ProjectModel.NuGet.Searching
{
  public sealed class NuGetFeedContext
  {
    public NuGetFeedContext(IReadOnlyList<PackageSource> sources) { Sources = sources; }

    public IReadOnlyList<PackageSource> Sources { get; }
  }
}
