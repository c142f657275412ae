// Stand-in for the vendor platform's choice of whether the package specs of the projects are
// written out (each version of them, with TimeMachine).
namespace JetBrains.ProjectModel.NuGet.Options
{
  public enum NuGetPackageSpecDumpStrategy
  {
    None,
    TimeMachine
  }
}
