// Stand-in for the vendor platform's ITheming: the theming of the IDE's controls.
namespace JetBrains.Application.UI.Components.Theming
{
  public interface ITheming
  {
  }
}
