// Stand-in for the vendor platform's DefaultProjectScriptExecutor: what runs the PowerShell scripts
// of a package (init.ps1 and others) for NuGet's project services.
using System.Threading;
using System.Threading.Tasks;
using NuGet.Packaging.Core;

namespace JetBrains.ProjectModel.NuGet.ProjectManagement.ProjectServices
{
  public abstract class DefaultProjectScriptExecutor
  {
    public abstract Task ExecutePackageScriptAsync(IProject project, PackageIdentity packageIdentity, string packageInstallPath,
      string scriptRelativePath, bool throwOnFailure, CancellationToken cancellationToken);

    public abstract Task<bool> ExecutePackageInitScriptAsync(IProject project, PackageIdentity packageIdentity, string packageInstallPath,
      bool throwOnFailure, CancellationToken cancellationToken);
  }
}
