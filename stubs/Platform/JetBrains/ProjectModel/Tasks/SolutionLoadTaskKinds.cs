// Stand-in for the vendor platform's SolutionLoadTaskKinds: the stages of loading a solution.
namespace JetBrains.ProjectModel.Tasks
{
  public enum SolutionLoadTaskKinds
  {
    Preparing
  }
}
