// Stand-in for the vendor platform's OccurrenceInformationManager: what is known of an occurrence, here
// the project element that holds it.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation
{
  [SolutionComponent]
  public class OccurrenceInformationManager
  {
    public ProjectModelElementEnvoy GetProjectModelElementEnvoy(IOccurrence occurrence) => occurrence.GetProjectModelElementEnvoy();
  }
}
