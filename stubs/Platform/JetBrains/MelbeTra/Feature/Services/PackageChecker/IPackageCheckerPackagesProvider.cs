// Stand-in for the vendor platform's package checker: a source of packages whose vulnerabilities the
// checker looks up.
using JetBrains.DataFlow;
using JetBrains.ProjectModel.Assemblies.Interfaces;

namespace JetBrains.MelbeTra.Feature.Services.PackageChecker
{
  public interface IPackageCheckerPackagesProvider
  {
    IReadonlyCollectionEvents<INugetPackageName> Packages { get; }
  }
}
