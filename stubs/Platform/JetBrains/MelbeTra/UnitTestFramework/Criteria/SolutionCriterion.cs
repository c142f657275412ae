// Stand-in for the vendor platform's SolutionCriterion: all the tests of the solution.
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.MelbeTra.UnitTestFramework.Criteria
{
  public sealed class SolutionCriterion : IUnitTestElementCriterion
  {
    public static readonly SolutionCriterion Instance = new SolutionCriterion();
    public bool Matches(IUnitTestElement element) => true;
    public override string ToString() => "All tests";
  }
}
