// Stand-in for the vendor platform's ITestMethodGenerator: writes the test methods of a new test
// class; the create-test dialog offers it under its labels.
namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest
{
  public interface ITestMethodGenerator
  {
    string CheckboxLabel { get; }
    string ComboboxItemLabel { get; }
  }
}
