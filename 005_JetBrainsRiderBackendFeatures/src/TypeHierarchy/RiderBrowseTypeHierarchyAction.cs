/*
 * Declares the menu action that opens the type hierarchy. Its title and icon come from resources,
 * and its inspect-this base is tied to the type hierarchy provider.
 */
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.MelbeTra.Feature.Services.InspectThis;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.Rider.Backend.Resources;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.TypeHierarchy
{
  [Action(ActionId, typeof(Strings), nameof(Strings.RiderBrowseTypeHierarchyAction_Title_Type_Hierarchy),
    Icon = typeof(ServicesThemedIcons.TypeHierarchyToolWindow))]
  public class RiderBrowseTypeHierarchyAction : InspectThisActionBase<RiderBrowseTypeHierarchyProvider>
  {
    public const string ActionId = "Rider.TypeHierarchy.Browse";

    /// <summary>
    /// This is a static field rather than a const, so it reads the resource string when the type is
    /// initialized; the provider reuses it as its workflow title.
    /// </summary>
    internal static string Title = Strings.RiderBrowseTypeHierarchyAction_Title_Type_Hierarchy;

    protected override RichText Caption => (RichText)Title;
  }
}
