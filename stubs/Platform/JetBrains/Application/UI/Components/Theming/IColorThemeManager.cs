// Stand-in for the vendor platform's IColorThemeManager: the IDE's color theme (the IDE draws the styles itself).
namespace JetBrains.Application.UI.Components.Theming
{
  public interface IColorThemeManager
  {
  }
}
