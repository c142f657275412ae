// Stand-in for the vendor platform's GeneratedCodeOccurrenceKindsProvider: whether an occurrence is in
// code that a generator wrote (a host: the code model's stand-in holds no generated files).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  [SolutionComponent]
  public class GeneratedCodeOccurrenceKindsProvider
  {
    public bool IsGenerated(IOccurrence occurrence) => false;
  }
}
