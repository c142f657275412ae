// Stand-in for the vendor platform's BuildRequestProjectInformationProvider: what a build request
// needs to know of the solution's projects.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public abstract class BuildRequestProjectInformationProvider
  {
    /// <summary>Whether some project of the solution is not loaded (and so cannot be built).</summary>
    public abstract bool HasUnloadedProject();
  }
}
