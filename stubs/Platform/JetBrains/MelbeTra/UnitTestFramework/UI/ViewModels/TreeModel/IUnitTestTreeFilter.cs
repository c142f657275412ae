// Stand-in for the vendor platform's IUnitTestTreeFilter: a filter of a unit-test tree, whose value is the criterion of what it shows.
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel
{
  public interface IUnitTestTreeFilter
  {
    IProperty<IUnitTestTreeFilterValueObject> Value { get; }
  }
}
