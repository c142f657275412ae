// Stand-in for the vendor build system's NugetHelpers: package lookups of the build. The build
// system's package store is not here (its steps compile, they are not run), so a look-up in it
// throws; packages are fetched through the package manager that the build hands on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Build.Running;
using JetBrains.Lifetimes;
using JetBrains.HabitatDetector;
using JetBrains.Util;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Application.BuildScript
{
  public static class NugetHelpers
  {
    public static IEnumerable<IJetNugetPackage> FindPackagesWithNativeImages(IReadOnlyCollection<IJetNugetPackage> packages, IEnumerable<IJetNugetPackage> inputPackages, (JetClrImplementation, JetRuntimeId) runtime) =>
      throw new NotSupportedException("The build system's package store is not here.");

    /// <summary>The packages of the requests, fetched by the package manager with the build's progress.</summary>
    public static Task<IReadOnlyList<IJetNugetPackage>> GetPackagesWithProgressAsync(Lifetime lifetime, IEnumerable<GetPackageRequest> requests, string title,
      IJetNugetPackageManager nugetter, IBuildTaskHost tasker, ILogger logger) =>
      nugetter.GetPackagesWithProgressAsync(lifetime, requests.Select(r => r.Identity), title, tasker, logger);

    public sealed class GetPackageRequest
    {
      public JetPackageIdentity Identity { get; set; }
    }
  }
}
