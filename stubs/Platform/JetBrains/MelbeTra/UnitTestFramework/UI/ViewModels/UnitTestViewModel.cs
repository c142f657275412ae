// Stand-in for the vendor platform's view model of a node of a unit-test tree: the data it shows.

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels
{
  public class UnitTestViewModel
  {
    public UnitTestViewModel(object dataItem) => DataItem = dataItem;
    public object DataItem { get; }
  }
}
