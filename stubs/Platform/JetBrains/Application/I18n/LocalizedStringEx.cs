// Stand-in for the vendor platform's formatting of localized strings.
using System.Globalization;

namespace JetBrains.Application.I18n
{
  public static class LocalizedStringEx
  {
    public static string Format(this string format, params object[] args) => string.Format(CultureInfo.CurrentCulture, format, args);
  }
}
