// Stand-in for the vendor platform's older HandleThemeChangesBehavior: once attached to an
// application, it loads each theme selected into it.
using JetBrains.Lifetimes;

namespace JetBrains.UI.Avalonia.OldTheming
{
  public class HandleThemeChangesBehavior
  {
    private readonly IThemeLoader myThemeLoader;

    public HandleThemeChangesBehavior(IThemeLoader themeLoader) => myThemeLoader = themeLoader;

    public void Attach(global::Avalonia.Application application)
    {
      if (application == null) return;
      myThemeLoader.ThemeSelected.Advise(Lifetime.Eternal, theme => myThemeLoader.LoadTheme(application, theme));
    }
  }
}
