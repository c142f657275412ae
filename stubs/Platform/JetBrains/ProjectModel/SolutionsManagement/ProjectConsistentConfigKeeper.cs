// Stand-in for the vendor platform's ProjectConsistentConfigKeeper: what keeps the projects' configurations consistent while they build (a part of the platform's
// incremental build engine, which is not rebuilt here).
using JetBrains.ProjectModel;

namespace JetBrains.ProjectModel.SolutionsManagement
{
  [SolutionComponent]
  public class ProjectConsistentConfigKeeper : IProjectConsistentConfigKeeper
  {
  }
}
