// Stand-in for the vendor platform's owner of a solution: the solutions this host opens are the
// real ones of the process.
namespace JetBrains.ProjectModel
{
  [SolutionComponent]
  public class SolutionOwner : ISolutionOwner
  {
    public bool IsRealSolutionOwner => true;
  }
}
