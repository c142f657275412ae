// Stand-in for the vendor platform's IProjectConsistentConfigKeeper: what keeps the projects' configurations consistent while they build (a part of the platform's
// incremental build engine, which is not rebuilt here).
namespace JetBrains.ProjectModel.SolutionsManagement
{
  public interface IProjectConsistentConfigKeeper
  {
  }
}
