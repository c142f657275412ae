// Stand-in for the vendor platform's ITestClassGenerationContext: what the create-test action was
// started on (the class to test and where its test goes).
namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest
{
  public interface ITestClassGenerationContext
  {
  }
}
