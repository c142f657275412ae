/*
 * Provides goto-symbol items with the libraries flag auto switch turned off at construction.
 * Automatic activation of advanced search is always refused, whatever scope, filter or model is
 * passed.
 */
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Filters;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Goto
{
  public class RiderGotoSymbolItemsProvider : GotoSymbolItemsProvider
  {
    public RiderGotoSymbolItemsProvider([NotNull] Lifetime lifetime, [NotNull] ISolution solution, bool enableMulticore) : base(lifetime, solution, enableMulticore)
    {
      LibrariesFlagAutoSwitch = false;
    }

    /// <summary>
    /// All three arguments are ignored.
    /// </summary>
    protected override bool AutoActivateAdvancedSearch(bool containingScopeNotEmpty, INavigationProviderFilter navfilter, GotoItemsProviderModel itemsModel)
    {
      return false;
    }
  }
}
