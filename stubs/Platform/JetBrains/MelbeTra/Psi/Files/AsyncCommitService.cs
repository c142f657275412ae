// Stand-in for the vendor platform's AsyncCommitService: commits the documents' changes to the code
// model in the background (a host: the code model is not here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Files
{
  [SolutionComponent]
  public class AsyncCommitService
  {
    /// <summary>Runs the work that the client wants done before a commit (the documents are committed at all times here).</summary>
    public void RequestCommit(JetBrains.MelbeTra.Psi.IAsyncCommitClient client) => client.BeforeCommit()?.Invoke();
  }
}
