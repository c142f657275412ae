// Stand-in for the vendor platform's helpers of the code model's files: work that reads the code
// once its documents are committed (the stand-in's files have no uncommitted changes), on a worker
// thread, while a lifetime lasts.
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Psi.Files
{
  public static class PsiFilesEx
  {
    public static Task<T> StartBackgroundReadOnCommit<T>(this IPsiFiles files, Lifetime lifetime, Func<T> action) =>
      Task.Run(() =>
      {
        lifetime.ThrowIfNotAlive();
        return action();
      });

    public static void CommitAllDocuments(this IPsiFiles files)
    {
    }
  }
}
