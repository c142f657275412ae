// Stand-in for the vendor platform's OccurrenceKindManager: the kinds of a usage, which the languages of
// the code model classify (the code model's stand-in classifies none, so a usage has no kind here).
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  [SolutionComponent]
  public class OccurrenceKindManager
  {
    public static OccurrenceKindManager GetInstance(ISolution solution) => solution.GetComponent<OccurrenceKindManager>();

    public IEnumerable<OccurrenceKind> GetOccurrenceKinds(IOccurrence occurrence) => new OccurrenceKind[0];
  }
}
