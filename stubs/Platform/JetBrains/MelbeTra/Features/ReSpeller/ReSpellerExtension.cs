// Stand-in for the vendor platform's ReSpellerExtension: the spell checker's own settings, such as the language of its dictionaries.

namespace JetBrains.MelbeTra.Features.ReSpeller
{
  public static class ReSpellerExtension
  {
    /// <summary>The language of the dictionaries that the spell checker reads.</summary>
    public const string Language = "en_US";
  }
}
