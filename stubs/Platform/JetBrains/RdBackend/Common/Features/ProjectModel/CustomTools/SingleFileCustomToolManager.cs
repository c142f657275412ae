// Stand-in for the vendor platform's single-file custom tool manager: it runs the code generator
// that a project file names for one file. No code generator is installed here, so a run generates
// nothing.
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools
{
  [SolutionComponent]
  public class SingleFileCustomToolManager
  {
    public void ExecuteSync(IProjectFile projectFile, bool force) { }
  }
}
