// Stand-in for the vendor platform's IDotNetArtifactBasedUnitTestProvider: a test framework whose
// tests are found in and run from a project's built assembly.
namespace JetBrains.MelbeTra.UnitTestFramework
{
  public interface IDotNetArtifactBasedUnitTestProvider : IUnitTestProvider
  {
  }
}
