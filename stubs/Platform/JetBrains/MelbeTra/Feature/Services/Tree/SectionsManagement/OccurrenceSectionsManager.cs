// Stand-in for the vendor platform's OccurrenceSectionsManager: the section of a search's results that
// an occurrence goes to, which the languages' section providers choose (the code model's stand-in has
// none, so every occurrence goes to the default section).
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Tree.SectionsManagement
{
  [SolutionComponent]
  public class OccurrenceSectionsManager
  {
    public static OccurrenceSectionsManager GetInstance(ISolution solution) => solution.GetComponent<OccurrenceSectionsManager>();

    public GroupingSectionId GetSingleGroupingSectionId(IOccurrence occurrence, IOccurrenceBrowserDescriptor descriptor) => GroupingSectionId.DefaultSection;
  }
}
