// Stand-in for the vendor platform's SolutionHostStartup: whether the solution opened warm, from the
// caches of a former opening, or cold. The stand-in project model keeps no such caches: every
// opening is cold.
namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  [ProjectsHostComponent]
  public class SolutionHostStartup
  {
    public bool IsCold => true;
    public bool IsWarm => !IsCold;
  }
}
