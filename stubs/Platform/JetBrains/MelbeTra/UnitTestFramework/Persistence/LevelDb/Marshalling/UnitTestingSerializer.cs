// Stand-in for the vendor platform's UnitTestingSerializer: writes the unit-test runner's state (its persistence, in a database of the solution's caches, is not here: sessions live in memory).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Marshalling
{
  [SolutionComponent]
  public class UnitTestingSerializer
  {
  }
}
