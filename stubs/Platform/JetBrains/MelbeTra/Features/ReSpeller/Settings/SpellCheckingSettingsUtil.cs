// Stand-in for the vendor platform's SpellCheckingSettingsUtil: reads and writes the user's words of a settings store.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Features.ReSpeller.Settings
{
  /// <summary>
  /// Words are stored as one newline-joined string in ordinal order; reading splits it, dropping
  /// empty lines, and add or remove writes back only when the set changed.
  /// </summary>
  public static class SpellCheckingSettingsUtil
  {
    public static HashSet<string> GetIgnoredWords(this IContextBoundSettingsStore settings)
    {
      var text = settings.GetValue((SpellCheckingSettings key) => key.IgnoredWords) ?? "";
      return new HashSet<string>(text.Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }

    public static void SetIgnoredWords(this IContextBoundSettingsStore settings, ISet<string> words) =>
      settings.SetValue((SpellCheckingSettings key) => key.IgnoredWords, string.Join("\n", words.OrderBy(word => word, StringComparer.Ordinal)));

    public static HashSet<string> GetIgnoredWords(JetBrains.Application.UI.Options.OptionsSettingsSmartContext settings) =>
    new((settings.GetValue((SpellCheckingSettings key) => key.IgnoredWords) ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries));

  public static void SetIgnoredWords(JetBrains.Application.UI.Options.OptionsSettingsSmartContext settings, ISet<string> words) =>
    settings.SetValue((SpellCheckingSettings key) => key.IgnoredWords, string.Join("\n", words.OrderBy(word => word, StringComparer.Ordinal)));

  public static void AddIgnoredWord(this IContextBoundSettingsStore settings, string word)
    {
      var words = settings.GetIgnoredWords();
      if (words.Add(word))
        settings.SetIgnoredWords(words);
    }

    public static void RemoveIgnoredWord(this IContextBoundSettingsStore settings, string word)
    {
      var words = settings.GetIgnoredWords();
      if (words.Remove(word))
        settings.SetIgnoredWords(words);
    }
  }
}
