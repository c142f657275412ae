// Stand-in for the vendor platform's helpers of the code model's files: a read of the trees after the documents are committed, off the main thread (the stand-in commits at once).
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi.Tree;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Psi.Files
{
  public static class PsiFilesEx
  {
    /// <summary>The trees of the file in languages of type TLanguage and of the given categories (the stand-in's trees are all primary).</summary>
    public static IEnumerable<IFile> GetPsiFiles<TLanguage>(this IPsiFiles psiFiles, IPsiSourceFile sourceFile, PsiLanguageCategories categories) where TLanguage : PsiLanguageType =>
      (categories & (PsiLanguageCategories.Primary | PsiLanguageCategories.Dominant)) == 0
        ? Enumerable.Empty<IFile>()
        : psiFiles.GetPsiFiles(sourceFile).Where(f => f.Language is TLanguage);

    /// <summary>The trees in languages of type TLanguage and of the given categories that hold the range (the stand-in's trees each cover the whole file).</summary>
    public static IEnumerable<IFile> GetPsiFiles<TLanguage>(this IPsiFiles psiFiles, IPsiSourceFile sourceFile, JetBrains.DocumentModel.DocumentRange range, PsiLanguageCategories categories) where TLanguage : PsiLanguageType =>
      psiFiles.GetPsiFiles<TLanguage>(sourceFile, categories);

    public static Task<T> CommitWithRetryBackgroundRead<T>(this IPsiFiles psiFiles, Lifetime lifetime, Func<T> read) =>
      Task.Run(read, lifetime);

    /// <summary>Reads on the main thread once the documents are committed (at once, in the stand-in).</summary>
    public static Task<T> CommitWithRetryMainRead<T>(this IPsiFiles psiFiles, Lifetime lifetime, Func<T> read) =>
      JetBrains.MelbeTra.Resources.Shell.ShellLifetimes.StartMainReadAsync(lifetime, () => Task.FromResult(read()));

    /// <summary>Reads the trees off the main thread once the documents are committed (at once, in the stand-in).</summary>
    public static Task<T> StartBackgroundReadOnCommit<T>(this IPsiFiles psiFiles, Lifetime lifetime, Func<T> read) =>
      Task.Run(read, lifetime);

    /// <summary>Runs the action once the documents are committed (at once, in the stand-in).</summary>
  public static void DoOnCommitedPsi(this IPsiFiles psiFiles, Lifetime lifetime, Action action)
  {
    if (lifetime.IsAlive) action();
  }

  /// <summary>Fails when a document has changes that its syntax trees do not reflect (never, in the stand-in).</summary>
    public static void AssertAllDocumentAreCommitted(this IPsiFiles psiFiles)
    {
    }

    /// <summary>Commits the documents' changes to the code model, then runs the action.</summary>
    public static void ExecuteAfterCommitAllDocuments(this IPsiFiles psiFiles, Action action)
    {
      psiFiles.CommitAllDocuments();
      action();
    }

    /// <summary>Commits the documents' changes to their syntax trees (they are committed at once, in the stand-in).</summary>
    public static void CommitAllDocuments(this IPsiFiles psiFiles)
    {
    }

    /// <summary>Calls the action after each commit of the documents while the lifetime lasts (the stand-in's documents are committed as they change, so it has no commits to tell of).</summary>
    public static void ObserveAfterCommit(this IPsiFiles psiFiles, Lifetime lifetime, Action action)
    {
    }
  }
}
