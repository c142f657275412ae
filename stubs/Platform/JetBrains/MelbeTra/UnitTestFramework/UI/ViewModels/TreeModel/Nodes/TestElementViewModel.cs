// Stand-in for the vendor platform's TestElementViewModel: the view model of a test element, with its namespace and target framework.
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes
{
  public class TestElementViewModel : UnitTestViewModel
  {
    public TestElementViewModel(IUnitTestElement element) : base(element.Id)
    {
      Element = element;
      Namespace = new Property<string>("TestElementViewModel.Namespace", (element as UnitTestElement)?.Namespace);
      TargetFramework = new Property<string>("TestElementViewModel.TargetFramework", element.TargetFrameworkId?.GetUIPresentation());
    }

    public IUnitTestElement Element { get; }
    public IProperty<string> Namespace { get; }
    public IProperty<string> TargetFramework { get; }
  }
}
