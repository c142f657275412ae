using System.Collections.Generic;
using System.Linq;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Impl.SolutionCoverage
{
  /// <summary>
  /// The coverage of a test is kept under the identity the coverage engine keys tests by; an
  /// element that is gone (null) has none.
  /// </summary>
  [SolutionComponent]
  public class SolutionCoverageAnalyzableElementsProvider : ISolutionCoverageAnalyzableElementsProvider
  {
    public IEnumerable<string> GetAnalyzableElementIds(IReadOnlyList<IUnitTestElement> elements) =>
      elements.Where(element => element != null).Select(element => element.GetTestId().ToString());
  }
}
