// Stand-in for the vendor platform's helpers that give the texts a declared element is found by in a
// quick search: its short name.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi
{
  public static class DeclaredElementQuickSearchEx
  {
    public static IEnumerable<(string Text, bool IsName)> ClrQuickSearchTexts(this IDeclaredElement element, bool includeContainers)
    {
      if (element?.ShortName != null) yield return (element.ShortName, true);
    }
  }
}
