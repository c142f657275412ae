// Stand-in for the vendor platform's Theme: whether the IDE draws light or dark.
namespace JetBrains.Application.UI.Theming
{
  public enum Theme
  {
    Light,
    Dark
  }
}
