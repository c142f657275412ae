// Stand-in for the vendor platform's user interface of the IDE (a host: the IDE has its own).

namespace JetBrains.Application.UI.Components
{
  [ShellComponent]
  public class UIApplicationImpl : IUIApplication
  {
  }
}
