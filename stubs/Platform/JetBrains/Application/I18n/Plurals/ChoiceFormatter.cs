// Stand-in for the vendor platform's choice formatter of localized strings: a format item whose
// format is `one|other` picks `one` for the number 1 and `other` for any other number; other
// format items are formatted for the culture.
using System;
using System.Globalization;

namespace JetBrains.Application.I18n.Plurals
{
  public sealed class ChoiceFormatter : IFormatProvider, ICustomFormatter
  {
    private readonly CultureInfo myCulture;

    public ChoiceFormatter(CultureInfo culture) { myCulture = culture; }

    public object GetFormat(Type formatType) => formatType == typeof(ICustomFormatter) ? this : myCulture.GetFormat(formatType);

    public string Format(string format, object arg, IFormatProvider formatProvider)
    {
      var forms = format?.Split('|');
      if (forms is { Length: 2 } && arg is IConvertible number)
        return number.ToDecimal(myCulture) == 1 ? forms[0] : forms[1];
      return arg is IFormattable formattable ? formattable.ToString(format, myCulture) : arg?.ToString() ?? "";
    }
  }
}
