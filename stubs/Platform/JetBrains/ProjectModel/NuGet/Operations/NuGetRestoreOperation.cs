// Stand-in for the vendor platform's NuGetRestoreOperation: a restore of the solution's packages as
// a step of another operation (the operator runs it with the SDK).
using System.Threading.Tasks;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  [SolutionComponent]
  public class NuGetRestoreOperation
  {
    private readonly NuGetOperator myOperator;

    public NuGetRestoreOperation(NuGetOperator nuGetOperator) { myOperator = nuGetOperator; }

    public Task<NuGetOperationAggregatedResult> RestoreSolutionAsync(int nestedLevel, NuGetOperationReporter reporter, NuGetRestoreOperationRequest request) =>
      myOperator.RestoreAsync(request.Mode, request.Strategy, request.Reason);
  }
}
