// Stand-in for the vendor platform's IUnitTestExplorationResultBrowser: shows the user the result of an exploration that failed.

namespace JetBrains.MelbeTra.UnitTestFramework.Exploration
{
  public interface IUnitTestExplorationResultBrowser
  {
    void OpenResult(IExplorationResult result);
  }
}
