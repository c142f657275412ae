// Stand-in for the vendor platform's PresentableGotoItem: an occurrence that a search by name found, with
// how it matched and the provider that found it.
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders
{
  public class PresentableGotoItem
  {
    public PresentableGotoItem(IOccurrence occurrence, MatchingInfo matchingInfo, IGotoProvider provider, bool isInstant)
    {
      Occurrence = occurrence;
      MatchingInfo = matchingInfo;
      Provider = provider;
      IsInstant = isInstant;
    }

    public IOccurrence Occurrence { get; }
    public MatchingInfo MatchingInfo { get; }
    public IGotoProvider Provider { get; }
    public bool IsInstant { get; }
    /// <summary>The provider's own object for the item (a node of a tree of members), where it has one.</summary>
    public object Item { get; set; }
  }
}
