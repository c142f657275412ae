// Stand-in for the vendor platform's IUnitTestViewModelFactory: the view models of the nodes of test elements.
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes
{
  public interface IUnitTestViewModelFactory
  {
    UnitTestViewModel CreateViewModel(IUnitTestElement element);
  }
}
