// Stand-in for the vendor platform's NuGetUninstallOperation: an uninstall of a package from a
// project as a step of another operation (the operator removes the reference with the SDK).
using System.Threading.Tasks;
using NuGet.PackageManagement;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  [SolutionComponent]
  public class NuGetUninstallOperation
  {
    private readonly NuGetOperator myOperator;

    public NuGetUninstallOperation(NuGetOperator nuGetOperator) { myOperator = nuGetOperator; }

    public Task<NuGetOperationAggregatedResult> UninstallAsync(IProject project, string packageId, UninstallationContext uninstallationContext, int nestedLevel,
      NuGetNotificationMode mode, NuGetOperationReporter reporter) =>
      myOperator.UninstallAsync(project, packageId, uninstallationContext);
  }
}
