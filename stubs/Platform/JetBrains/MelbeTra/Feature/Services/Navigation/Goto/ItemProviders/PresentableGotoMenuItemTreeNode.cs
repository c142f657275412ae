// Stand-in for the vendor platform's PresentableGotoMenuItemTreeNode: a found item shown as a node of a tree, at its level.
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders
{
  public class PresentableGotoMenuItemTreeNode : PresentableGotoItem
  {
    public PresentableGotoMenuItemTreeNode(IOccurrence occurrence, MatchingInfo matchingInfo, IGotoProvider provider, int level)
      : base(occurrence, matchingInfo, provider, false)
    {
      Level = level;
    }

    public int Level { get; set; }
  }
}
