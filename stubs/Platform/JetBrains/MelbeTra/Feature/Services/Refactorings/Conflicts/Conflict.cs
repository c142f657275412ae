// Stand-in for the vendor platform's Conflict: a conflict at places of the code.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings.Conflicts
{
  public class Conflict : IConflict
  {
    private readonly List<IOccurrence> myOccurrences;

    public Conflict(ConflictType type, ConflictSeverity severity, string description, IEnumerable<IOccurrence> occurrences)
    {
      Type = type;
      Severity = severity;
      Description = description;
      myOccurrences = new List<IOccurrence>(occurrences);
    }

    public ConflictType Type { get; }
    public ConflictSeverity Severity { get; }
    public string Description { get; }

    public IEnumerable<IOccurrence> GetOccurrences(ISolution solution) => myOccurrences;
  }
}
