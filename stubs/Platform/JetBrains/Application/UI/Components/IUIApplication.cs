// Stand-in for the vendor platform's IUIApplication: the IDE's UI application.

namespace JetBrains.Application.UI.Components
{
  public interface IUIApplication
  {
  }
}
