/*
 * Filters names against a case-insensitive PowerShell wildcard pattern.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;

namespace JetBrains.Rider.PMC.PowerShell.Util
{
  internal static class WildcardUtility
  {
    public static IEnumerable<string> GetMatches(IEnumerable<string> names, string nameToMatch)
    {
      var patt = new WildcardPattern(nameToMatch, WildcardOptions.IgnoreCase);

      var result = names.Where((string s) => { return patt.IsMatch(s); }).ToArray();

      // An unmatched literal name such as "Foo" yields null, while an unmatched pattern such as
      // "Fo*" yields an empty array.
      if (result.Length == 0 && !WildcardPattern.ContainsWildcardCharacters(nameToMatch))
      {
        return null;
      }

      return result;
    }
  }
}
