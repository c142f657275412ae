// Stand-in for the vendor platform's NuGetInstallOperation: an install of a package's version into
// a project as a step of another operation (the operator adds the reference with the SDK).
using System.Threading.Tasks;
using NuGet.PackageManagement;
using NuGet.Packaging.Core;
using NuGet.ProjectManagement;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  [SolutionComponent]
  public class NuGetInstallOperation
  {
    private readonly NuGetOperator myOperator;

    public NuGetInstallOperation(NuGetOperator nuGetOperator) { myOperator = nuGetOperator; }

    public Task<NuGetOperationAggregatedResult> InstallAsync(IProject project, NuGetProject nuGetProject, PackageIdentity package, ResolutionContext resolutionContext,
      NuGetFeedContext feedContext, int nestedLevel, NuGetNotificationMode mode, NuGetOperationReporter reporter) =>
      myOperator.InstallAsync(project, package, resolutionContext, feedContext);
  }
}
