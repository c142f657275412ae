// Stand-in for the vendor platform's ErrorJetResourceManager: what resource lookups use before
// the culture is known; it answers each key with the key itself.
using System;
using System.Globalization;

namespace JetBrains.Application.I18n
{
  public sealed class ErrorJetResourceManager : JetResourceManager
  {
    public static readonly ErrorJetResourceManager Instance = new ErrorJetResourceManager();

    private ErrorJetResourceManager() { }

    public override Plurals.ChoiceFormatter ChoiceFormatter => null;
    public override string GetString(string name, CultureInfo culture = null) => name;
  }
}
