// Stand-in for the vendor platform's Theming: the IDE's themes (colours of its UI) (a plain host: the IDE draws it).
using JetBrains.Application;

namespace JetBrains.Application.UI.Components.Theming
{
  [ShellComponent]
  public class Theming : ITheming
  {
  }
}
