/*
 * Registers a Find Usages action for the RESX editor. Its text comes from Strings, and all
 * behavior comes from the advanced find-usages context search.
 */
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Features.Navigation.Features.FindUsagesAdvanced;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.ResxEditor
{
    [Action(typeof(Strings), nameof(Strings.FindUsagesActionText))]
    public class ResxEditorFindUsages : ContextSearchActionBase<FindUsagesAdvancedProvider>
    {
    }
}
