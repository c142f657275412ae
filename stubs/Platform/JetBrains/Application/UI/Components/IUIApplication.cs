// Stand-in for the vendor platform's IUIApplication: the IDE's user interface.

namespace JetBrains.Application.UI.Components
{
  public interface IUIApplication : IUIApplicationSimple
  {
  }
}
