// Stand-in for the vendor platform's older IThemeLoader: the theme selected for an Avalonia
// application, and the loading of a theme's styles into it.
using JetBrains.Collections.Viewable;

namespace JetBrains.UI.Avalonia.OldTheming
{
  public interface IThemeLoader
  {
    IViewableProperty<SupportedThemes> ThemeSelected { get; }
    void LoadTheme(global::Avalonia.Application application, SupportedThemes theme);
  }
}
