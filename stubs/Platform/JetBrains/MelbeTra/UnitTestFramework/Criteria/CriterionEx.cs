// Stand-in for the vendor platform's helpers of test criteria.
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.MelbeTra.UnitTestFramework.Criteria
{
  public static class CriterionEx
  {
    public static IUnitTestElementCriterion And(this IUnitTestElementCriterion left, IUnitTestElementCriterion right) => new AndCriterion(left, right);

    private sealed class AndCriterion : IUnitTestElementCriterion
    {
      private readonly IUnitTestElementCriterion myLeft, myRight;
      public AndCriterion(IUnitTestElementCriterion left, IUnitTestElementCriterion right) { myLeft = left; myRight = right; }
      public bool Matches(IUnitTestElement element) => myLeft.Matches(element) && myRight.Matches(element);
      public override string ToString() => $"{myLeft} and {myRight}";
    }
  }
}
