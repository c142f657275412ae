// Stand-in for the vendor platform's result of a rename: the conflicts it met.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Refactorings.Conflicts;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings.Specific.Rename
{
  public class RenameConflictsResult
  {
    public RenameConflictsResult(IEnumerable<IConflict> conflicts) { Conflicts = new List<IConflict>(conflicts); }

    public IReadOnlyList<IConflict> Conflicts { get; }
  }
}
