// Stand-in for the vendor platform's ExplorationOutcome: how the exploration of a project ended.

namespace JetBrains.MelbeTra.UnitTestFramework.Exploration
{
  public enum ExplorationOutcome
  {
    Succeeded,
    Failed,
    Cancelled
  }
}
