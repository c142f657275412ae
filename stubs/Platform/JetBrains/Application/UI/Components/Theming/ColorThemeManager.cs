// Stand-in for the vendor platform's color theme manager (a host: the IDE applies the themes).
namespace JetBrains.Application.UI.Components.Theming
{
  [ShellComponent]
  public class ColorThemeManager : IColorThemeManager, ITheming
  {
  }
}
