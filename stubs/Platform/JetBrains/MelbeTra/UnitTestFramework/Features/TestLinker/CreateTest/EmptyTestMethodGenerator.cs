// Stand-in for the vendor platform's EmptyTestMethodGenerator: the generator that writes the test
// class with no test methods, which the create-test dialog falls back to.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest
{
  [SolutionComponent]
  public class EmptyTestMethodGenerator : ITestMethodGenerator
  {
    public string CheckboxLabel => "Empty test methods";
    public string ComboboxItemLabel => "Empty test methods";
  }
}
