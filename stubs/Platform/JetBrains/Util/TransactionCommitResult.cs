// Stand-in for the vendor platform's TransactionCommitResult: the outcome of committing a project
// model transaction: why it failed, and what could not be made writable.
namespace JetBrains.Util
{
  public sealed record TransactionCommitResult(bool Succeeded, string FailReason, string EnsureWritableMessage)
  {
    public bool Succeded => Succeeded;
    public JetBrains.ProjectModel.Model2.Transaction.EnsureWritableResult EnsureWritableResult { get; init; }
  }
}
