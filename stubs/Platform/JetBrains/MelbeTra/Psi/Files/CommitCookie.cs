// Stand-in for the vendor platform's CommitCookie: a scope in which the code model holds every document's changes and,
// once waited for, its caches are ready.
using System;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Files
{
  public sealed class CommitCookie : IDisposable
  {
    private readonly ISolution mySolution;

    private CommitCookie(ISolution solution) => mySolution = solution;

    public static CommitCookie AssertCommitted(ISolution solution)
    {
      if (!solution.GetPsiServices().Files.AllDocumentsAreCommitted) throw new InvalidOperationException("Documents are not committed");
      return new CommitCookie(solution);
    }

    public CommitCookie WaitForCaches(string reason, Action onCachesNotReady = null)
    {
      if (!mySolution.GetPsiServices().Caches.WaitForCaches(reason)) onCachesNotReady?.Invoke();
      return this;
    }

    public void Dispose()
    {
    }
  }
}
