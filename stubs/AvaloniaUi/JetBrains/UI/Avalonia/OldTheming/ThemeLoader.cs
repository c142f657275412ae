// Stand-in for the vendor platform's older ThemeLoader: the theme selected for an Avalonia
// application. The themes' styles are the platform's and not here: loading a theme sets the
// application's light or dark variant.
using Avalonia.Styling;
using JetBrains.Collections.Viewable;

namespace JetBrains.UI.Avalonia.OldTheming
{
  public class ThemeLoader : IThemeLoader
  {
    public IViewableProperty<SupportedThemes> ThemeSelected { get; } = new ViewableProperty<SupportedThemes>(SupportedThemes.Light);

    public void LoadTheme(global::Avalonia.Application application, SupportedThemes theme) =>
      application.RequestedThemeVariant = theme is SupportedThemes.Dark or SupportedThemes.New_Dark or SupportedThemes.ExperimentalDark or SupportedThemes.IslandsDark
        ? ThemeVariant.Dark
        : ThemeVariant.Light;
  }
}
