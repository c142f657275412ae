// Stand-in for the vendor platform's ITestFrameworkReferenceExtractor: the references a test
// project needs for its test framework.
namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.References
{
  public interface ITestFrameworkReferenceExtractor
  {
  }
}
