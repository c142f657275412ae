// Stand-in for the vendor platform's ITheming: the IDE's themes (colours of its UI).

namespace JetBrains.Application.UI.Components.Theming
{
  public interface ITheming
  {
  }
}
