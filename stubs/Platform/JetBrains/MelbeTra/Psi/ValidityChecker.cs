// Stand-in for the vendor platform's ValidityChecker: whether a name may stand as an identifier.
using System.Globalization;
using System.Linq;

namespace JetBrains.MelbeTra.Psi
{
  public static class ValidityChecker
  {
    /// <summary>A letter or underscore, then letters, digits, connectors and combining marks.</summary>
    public static bool IsValidIdentifier(string name) =>
      !string.IsNullOrEmpty(name) && (char.IsLetter(name[0]) || name[0] == '_') && name.Skip(1).All(c => char.IsLetterOrDigit(c) ||
        CharUnicodeInfo.GetUnicodeCategory(c) is UnicodeCategory.ConnectorPunctuation or UnicodeCategory.NonSpacingMark or UnicodeCategory.SpacingCombiningMark);
  }
}
