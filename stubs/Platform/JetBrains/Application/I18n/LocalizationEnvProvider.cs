// Stand-in for the vendor platform's localization environment component: the culture of the IDE's
// current thread, as the variable a .NET process reads its UI culture from.
using System.Collections.Generic;
using System.Globalization;

namespace JetBrains.Application.I18n
{
  [ShellComponent]
  public class LocalizationEnvProvider : ILocalizationEnvProvider
  {
    public IReadOnlyDictionary<string, string> GetEnvironment() =>
      new Dictionary<string, string> { ["DOTNET_UI_CULTURE"] = CultureInfo.CurrentUICulture.Name };
  }
}
