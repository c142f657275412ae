// Stand-in for the vendor platform's SandboxFilesManager: the sandboxes (fragments of a file edited
// apart from it) of the solution, which the code model creates; none here, where no code model runs.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Files.SandboxFiles
{
  [SolutionComponent]
  public class SandboxFilesManager
  {
    /// <summary>The file whose fragment the sandbox file holds, null for a file that is no sandbox.</summary>
    public IProjectFile GetSandboxSourceFile(IProjectFile sandbox) => null;
  }
}
