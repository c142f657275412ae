// Stand-in for the vendor platform's ITestMethodGenerator: writes the test methods of a new test
// class; none is registered here, so the dialog gets an empty list.
namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest
{
  public interface ITestMethodGenerator
  {
  }
}
