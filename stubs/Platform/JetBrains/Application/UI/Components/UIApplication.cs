// Stand-in for the vendor platform's UIApplication: the IDE's UI application (a plain host: the IDE draws it).
using JetBrains.Application;

namespace JetBrains.Application.UI.Components
{
  [ShellComponent]
  public class UIApplication : IUIApplication
  {
  }
}
