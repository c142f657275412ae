// Stand-in for the vendor platform's SolutionDefinitionConstants: names a solution file uses.
namespace JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions
{
  public static class SolutionDefinitionConstants
  {
    /// <summary>The solution folder that holds the solution's own files.</summary>
    public const string SolutionItemsProject = "Solution Items";

    /// <summary>The project section of a solution folder that lists its files.</summary>
    public const string SolutionItemsSection = "SolutionItems";
  }
}
