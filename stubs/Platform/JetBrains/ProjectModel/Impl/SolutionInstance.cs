// Stand-in for the vendor platform's SolutionInstance: a solution while the shell has it open.
namespace JetBrains.ProjectModel.Impl
{
  public sealed class SolutionInstance
  {
    public SolutionInstance(SolutionElement solution) { Solution = solution; }

    public SolutionElement Solution { get; }
  }
}
