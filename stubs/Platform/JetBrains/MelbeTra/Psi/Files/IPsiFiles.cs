// Stand-in for the vendor platform's IPsiFiles: the syntax trees of the code model's files.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Files
{
  public interface IPsiFiles
  {
    IEnumerable<IFile> GetPsiFiles(IPsiSourceFile sourceFile);
    IFile GetPrimaryPsiFile(IPsiSourceFile sourceFile);
    void CommitAllDocuments();
    /// <summary>Whether the code model holds every document's changes (it parses nothing, so nothing waits).</summary>
    bool AllDocumentsAreCommitted => true;

    /// <summary>Commits the documents' changes to the code model, then runs the action (or, if a write interrupts it, the other).</summary>
    void CommitAllDocumentsAsync(System.Action onCommitted, System.Action onInterrupted);
    /// <summary>Reads the trees in the background once the documents are committed (see PsiFilesEx).</summary>
    System.Threading.Tasks.Task<T> CommitWithRetryBackgroundRead<T>(JetBrains.Lifetimes.Lifetime lifetime, System.Func<T> read) =>
      PsiFilesEx.CommitWithRetryBackgroundRead(this, lifetime, read);
  }
}
