// Stand-in for the vendor platform's ArchitectureGroupings: how a view of an architecture graph groups its projects.
namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture
{
  public enum ArchitectureGroupings
  {
    None,
    SolutionFolders,
    ProjectStructure,
    Namespaces
  }
}
