// Stand-in for NuGet's NuGetPackageManager, the engine that works out and carries out the package
// actions of projects, which no registry serves: it holds what it works with; the operations, which
// need that engine, are the IDE's (NuGetPackageManagerEx).
using NuGet.Configuration;
using NuGet.Protocol.Core.Types;

namespace NuGet.PackageManagement
{
  public class NuGetPackageManager
  {
    public NuGetPackageManager(ISourceRepositoryProvider sourceRepositoryProvider, ISettings settings, ISolutionManager solutionManager, IDeleteOnRestartManager deleteOnRestartManager)
    {
      SourceRepositoryProvider = sourceRepositoryProvider;
      Settings = settings;
      SolutionManager = solutionManager;
      DeleteOnRestartManager = deleteOnRestartManager;
    }

    public ISourceRepositoryProvider SourceRepositoryProvider { get; }
    public ISettings Settings { get; }
    public ISolutionManager SolutionManager { get; }
    public IDeleteOnRestartManager DeleteOnRestartManager { get; }
    public IInstallationCompatibility InstallationCompatibility { get; set; }
  }
}
