<<<<<<< HEAD
// Stand-in for the vendor platform's NuGetOperationReporter: what a running package operation
// reports through, with the lifetime and cancellation of the operation.
using System.Threading;
using JetBrains.Lifetimes;
=======
// Stand-in for the vendor platform's NuGetOperationReporter: what a running NuGet operation tells the
// user of itself, and its cancellation.
using System;
>>>>>>> task-005d

namespace JetBrains.ProjectModel.NuGet.Operations
{
  public sealed class NuGetOperationReporter
  {
<<<<<<< HEAD
    public NuGetOperationReporter(Lifetime operationLifetime)
    {
      OperationLifetime = operationLifetime;
    }

    public Lifetime OperationLifetime { get; }
    public CancellationToken CancellationToken => OperationLifetime.ToCancellationToken();
=======
    private readonly Action myCancel;

    public NuGetOperationReporter(string title, string header, string description, Action cancel)
    {
      Title = title;
      Header = header;
      Description = description;
      myCancel = cancel;
    }

    public string Title { get; }
    public string Header { get; }
    public string Description { get; }

    public void DoCancel() => myCancel();
>>>>>>> task-005d
  }
}
