// Stand-in for the vendor platform's IUnitTestTreeGroupProviderMarker: a way of grouping the nodes of a unit-test tree, by key.

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels
{
  public interface IUnitTestTreeGroupProviderMarker
  {
    string Key { get; }
  }
}
