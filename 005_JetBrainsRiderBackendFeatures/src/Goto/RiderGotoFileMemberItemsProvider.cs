/*
 * Supplies file-member goto items and shows the container of each type member as its containing
 * type. ConsumePresentableItems wraps the caller's consumer so that each item passes through
 * TweakPresentationOptions on its way out. Advanced search is never activated automatically.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.CodeStructure.Model;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Filters;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Features.Navigation.Features.Goto.GoToMember;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Goto
{
  public class RiderGotoFileMemberItemsProvider : GotoFileMemberItemsProvider
  {
    public RiderGotoFileMemberItemsProvider([NotNull] Lifetime lifetime, [NotNull] ISolution solution, [CanBeNull] object scopeData,
      bool enableMulticore = false) : base(lifetime, solution, scopeData, enableMulticore)
    {
      LibrariesFlagAutoSwitch = false;
    }

    public override void ConsumePresentableItems(GotoItemsProviderModel itemsModel, int itemsCount, GotoItemsConsumer itemsConsumer)
    {
      // Select is deferred, so items are tweaked only as the consumer enumerates them. The
      // behavior argument passes through unchanged.
      base.ConsumePresentableItems(itemsModel, itemsCount, (items, behavior) => itemsConsumer(items.Select(it => TweakPresentationOptions(it)), behavior));
    }

    private static PresentableGotoItem TweakPresentationOptions(PresentableGotoItem item)
    {
      if (!(item.Occurrence is DeclaredElementOccurrence occurrence))
        return item;
      // A null element, or one that is no longer valid, yields null. Null fails the ITypeMember
      // check, so the item is returned unchanged.
      var presentableItem = occurrence.OccurrenceElement?.GetValidDeclaredElement();
      if (presentableItem is ITypeMember)
      {
        // The options are read, changed and assigned back to the occurrence. The same item
        // instance is returned.
        var options = item.Occurrence.PresentationOptions;
        options.ContainerStyle = ContainerDisplayStyle.ContainingType;
        item.Occurrence.PresentationOptions = options;
      }

      return item;
    }

    protected override bool AutoActivateAdvancedSearch(bool containingScopeNotEmpty, INavigationProviderFilter navfilter, GotoItemsProviderModel itemsModel)
    {
      return false;
    }
  }
}
