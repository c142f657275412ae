// Stand-in for the vendor platform's LLMNamingSuggestionParsingUtil: reads the names in an assistant's
// answer (one a line or separated by commas, maybe numbered, quoted or in a JSON list) and writes each
// as the naming policy's rule asks: its words cased and joined by the rule's style, between the rule's
// prefix and suffix.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Naming;
using JetBrains.MelbeTra.Psi.Naming.Settings;

namespace JetBrains.MelbeTra.Feature.Services.AI.Suggestions
{
  public static class LLMNamingSuggestionParsingUtil
  {
    public static List<string> ParseAndRenderNameSuggestions(string response, NamingManager namingManager, PsiLanguageType language,
      IPsiSourceFile sourceFile, NamedElementKinds elementKind, NamingPolicy namingPolicy)
    {
      var rule = namingPolicy?.NamingRule ?? new NamingRule();
      var names = new List<string>();
      foreach (var part in response.Split('\n', ',', ';'))
      {
        var candidate = part.Trim().TrimStart('-', '*', '[').Trim();
        var marker = candidate.IndexOf(". ");
        if (marker > 0 && candidate.Substring(0, marker).All(char.IsDigit)) candidate = candidate.Substring(marker + 2);
        candidate = candidate.Trim().Trim('"', '\'', '`', '[', ']').Trim();
        if (candidate.Length == 0 || !(char.IsLetter(candidate[0]) || candidate[0] == '_') || !candidate.All(c => char.IsLetterOrDigit(c) || c == '_')) continue;
        var words = namingManager.Parsing.Parse(candidate, rule, null).InnerElements
          .SelectMany(element => element.Text.Split('_')).Where(word => word.Length > 0).ToList();
        if (words.Count == 0) continue;
        var rendered = rule.Prefix + Render(words, rule.NamingStyleKind) + rule.Suffix;
        if (!names.Contains(rendered)) names.Add(rendered);
      }
      return names;
    }

    private static string Render(List<string> words, NamingStyleKinds style)
    {
      static string Upper(string word) => char.ToUpperInvariant(word[0]) + word.Substring(1).ToLowerInvariant();
      switch (style)
      {
        case NamingStyleKinds.AA_BB: return string.Join("_", words.Select(word => word.ToUpperInvariant()));
        case NamingStyleKinds.aa_bb: return string.Join("_", words.Select(word => word.ToLowerInvariant()));
        case NamingStyleKinds.Aa_bb: return string.Join("_", words.Select((word, i) => i == 0 ? Upper(word) : word.ToLowerInvariant()));
        case NamingStyleKinds.aaBb:
        case NamingStyleKinds.aaBb_AaBb:
        case NamingStyleKinds.aaBb_aaBb:
          return string.Concat(words.Select((word, i) => i == 0 ? word.ToLowerInvariant() : Upper(word)));
        default: return string.Concat(words.Select(Upper));
      }
    }
  }
}
