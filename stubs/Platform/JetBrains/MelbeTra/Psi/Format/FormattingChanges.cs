// Stand-in for the vendor platform's changes of a formatting: each operation at its place.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.Format
{
  public class FormattingChanges
  {
    private readonly List<Pair<IndentOperationOffset, FormatterOperation>> myOperations;
    public FormattingChanges(IEnumerable<Pair<IndentOperationOffset, FormatterOperation>> operations) { myOperations = operations.ToList(); }

    /// <summary>The operations, in the order of their places if asked.</summary>
    public IEnumerable<Pair<IndentOperationOffset, FormatterOperation>> GetAllFormatterOperations(bool toSorted) =>
      toSorted ? myOperations.OrderBy(op => op.First.Offset).ThenBy(op => op.First.OrderNum).ToList() : myOperations;
  }
}
