// Stand-in for the vendor platform's helpers of the code model's files that its own namespace holds: the main
// thread's read after the documents are committed (the stand-in commits at once).
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi.Files;

namespace JetBrains.MelbeTra.Psi
{
  public static class PsiFilesCommitEx
  {
    /// <summary>Runs the action on the main thread once the documents are committed (at once, in the stand-in).</summary>
    public static Task CommitWithRetryMainRead(this IPsiFiles psiFiles, Lifetime lifetime, Action action) =>
      JetBrains.MelbeTra.Resources.Shell.ShellLifetimes.StartMainRead(lifetime, action);
  }
}
