// Stand-in for the vendor platform's test framework reference extractor of the create-test dialog
// (the dialog's view model, which would ask it, is itself a plain stand-in here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.References
{
  [SolutionComponent]
  public class TestFrameworkReferenceExtractor : ITestFrameworkReferenceExtractor
  {
  }
}
