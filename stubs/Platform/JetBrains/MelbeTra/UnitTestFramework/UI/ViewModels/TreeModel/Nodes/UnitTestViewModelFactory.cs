// Stand-in for the vendor platform's UnitTestViewModelFactory: an element's view model shows its namespace and target framework.
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes
{
  [SolutionComponent]
  public class UnitTestViewModelFactory : IUnitTestViewModelFactory
  {
    public UnitTestViewModel CreateViewModel(IUnitTestElement element) => new TestElementViewModel(element);
  }
}
