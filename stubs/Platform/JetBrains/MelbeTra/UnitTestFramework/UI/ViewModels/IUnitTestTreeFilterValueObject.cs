// Stand-in for the vendor platform's IUnitTestTreeFilterValueObject: the value of a tree's filter: the criterion of what it shows.
using JetBrains.MelbeTra.UnitTestFramework.Criteria;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels
{
  public interface IUnitTestTreeFilterValueObject
  {
    IUnitTestElementCriterion Criterion { get; }
  }
}
