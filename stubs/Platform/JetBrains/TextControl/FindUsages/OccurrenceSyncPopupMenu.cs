// Stand-in for the vendor platform's OccurrenceSyncPopupMenu: the popup of occurrences at an editor;
// its key on a search's results asks for the usages' window even for a single usage.
using JetBrains.Util;

namespace JetBrains.TextControl.FindUsages
{
  public static class OccurrenceSyncPopupMenu
  {
    public static readonly Key<object> ForceShowUsagesWindowKey = new Key<object>("ForceShowUsagesWindow");
  }
}
