// Stand-in for the vendor platform's NuGetOperationReporter: what a running package operation
// reports through, with the lifetime and cancellation of the operation.
using System.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  public sealed class NuGetOperationReporter
  {
    public NuGetOperationReporter(Lifetime operationLifetime)
    {
      OperationLifetime = operationLifetime;
    }

    public Lifetime OperationLifetime { get; }
    public CancellationToken CancellationToken => OperationLifetime.ToCancellationToken();
  }
}
