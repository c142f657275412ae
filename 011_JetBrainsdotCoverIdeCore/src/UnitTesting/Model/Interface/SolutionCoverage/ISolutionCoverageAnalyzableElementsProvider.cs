using System.Collections.Generic;
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage
{
  /// <summary>
  /// Tells which of the given test elements have coverage of their own in the solution's coverage.
  /// </summary>
  public interface ISolutionCoverageAnalyzableElementsProvider
  {
    /// <summary>
    /// The coverage ids of those of the elements that can be analyzed.
    /// </summary>
    IEnumerable<string> GetAnalyzableElementIds(IReadOnlyList<IUnitTestElement> elements);
  }
}
