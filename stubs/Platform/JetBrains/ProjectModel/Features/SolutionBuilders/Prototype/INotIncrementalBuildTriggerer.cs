// Stand-in for the vendor platform's INotIncrementalBuildTriggerer: starts a build of the whole
// solution where an incremental one cannot be made.
namespace JetBrains.ProjectModel.Features.SolutionBuilders.Prototype
{
  public interface INotIncrementalBuildTriggerer
  {
    void TriggerBuild();
  }
}
