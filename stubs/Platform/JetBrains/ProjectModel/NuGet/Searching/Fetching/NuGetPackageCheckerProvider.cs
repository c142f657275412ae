// Stand-in for the vendor platform's NuGetPackageCheckerProvider: where the NuGet support hands the
// packages it shows to the package checker; Update fires when the checker's findings changed.
using JetBrains.DataFlow;

namespace JetBrains.ProjectModel.NuGet.Searching.Fetching
{
  public abstract class NuGetPackageCheckerProvider
  {
    public ISimpleSignal Update { get; } = new SimpleSignal("NuGetPackageCheckerProvider.Update");

    public abstract void FetchPackageCheck(string id, string version);
  }
}
