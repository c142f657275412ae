// Stand-in for the vendor platform's IDaemonStageProcessWithPsiFile: a stage's work on the syntax
// tree of a file.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IDaemonStageProcessWithPsiFile : IDaemonStageProcess
  {
    IFile File { get; }
  }
}
