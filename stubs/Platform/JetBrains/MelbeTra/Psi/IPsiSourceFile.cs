// Stand-in for the vendor platform's IPsiSourceFile: a file that the code model reads, here the
// project file it stands for.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi
{
  public interface IPsiSourceFile
  {
    IProjectFile ToProjectFile();
  }
}
