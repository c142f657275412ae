// Stand-in for the vendor platform's IJetNugetPackageManager: downloads or restores the NuGet
// packages that the build needs (the build system hands it to the steps).
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Build.Running;
using JetBrains.Lifetimes;

namespace JetBrains.Util.Storage.Packages
{
  public interface IJetNugetPackageManager
  {
    Task<IReadOnlyList<IJetNugetPackage>> GetPackagesWithProgressAsync(Lifetime lifetime, IEnumerable<JetPackageIdentity> packages, string title, IBuildTaskHost tasker, ILogger logger);
  }
}
