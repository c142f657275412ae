// Stand-in for the vendor platform's plural forms of localized words: a text that holds both forms
// as `one|other` gives `one` for the count 1 and `other` for any other count; a text with one form
// is that form for any count.
namespace JetBrains.Application.I18n
{
  public static class CultureAwareSingularToPlural
  {
    public static string ToPluralOrSingular(string text, int count)
    {
      var forms = text?.Split('|');
      return forms is { Length: 2 } ? (count == 1 ? forms[0] : forms[1]) : text;
    }
  }
}
