// Stand-in for the vendor platform's OccurrenceInformationManager: what is known of an occurrence, here
// the project element that holds it, from the information provider of the occurrence's kind.
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation
{
  [SolutionComponent]
  public class OccurrenceInformationManager
  {
    private readonly IReadOnlyList<IOccurrenceInformationProvider> myProviders;

    public OccurrenceInformationManager(IEnumerable<IOccurrenceInformationProvider> providers) { myProviders = providers.ToList(); }

    /// <summary>The project element of the occurrence, as the provider of its kind tells, or else as the occurrence holds it.</summary>
    public ProjectModelElementEnvoy GetProjectModelElementEnvoy(IOccurrence occurrence) =>
      myProviders.FirstOrDefault(provider => provider.IsApplicable(occurrence)) is { } provider
        ? provider.GetProjectModelElementEnvoy(occurrence)
        : occurrence.GetProjectModelElementEnvoy();
  }
}
