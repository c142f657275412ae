// Stand-in for the vendor platform's NuGetOperationReporter: what a running package operation
// reports through and tells the user of itself, with the lifetime and cancellation of the operation.
using System;
using System.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  public sealed class NuGetOperationReporter
  {
    private readonly Action myCancel;

    public NuGetOperationReporter(Lifetime operationLifetime)
    {
      OperationLifetime = operationLifetime;
    }

    public NuGetOperationReporter(string title, string header, string description, Action cancel) : this(Lifetime.Eternal)
    {
      Title = title;
      Header = header;
      Description = description;
      myCancel = cancel;
    }

    public Lifetime OperationLifetime { get; }
    public CancellationToken CancellationToken => OperationLifetime.ToCancellationToken();
    public string Title { get; }
    public string Header { get; }
    public string Description { get; }

    public void DoCancel() => myCancel?.Invoke();
  }
}
