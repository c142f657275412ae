// Stand-in for the vendor platform's AsyncCommitService: commits the documents' changes to the code
// model in the background (a host: the code model is not here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Files
{
  [SolutionComponent]
  public class AsyncCommitService
  {
  }
}
