/*
 * Builds the selected-item provider for a PowerShell module connection and prepares its backend
 * model. Both selection pairs start empty. In UI mode the model is marked ready at once and
 * selection goes through the frontend model. In terminal mode, completion and listing endpoints
 * are bound to the repository, and selections follow repository changes. Terminal readiness waits
 * until both the project and source item lists have arrived, and then the one-shot watchers are
 * ended.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.Rdx.Common;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.PMC.Plugin.Model.Frontend;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets;
using JetBrains.Rider.PMC.Plugin.Protocol;
using System.Linq;

namespace JetBrains.Rider.PMC.Plugin.DefaultItemSelection;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class SelectedItemProviderFactory
{
    private readonly ISolution mySolution;
    private readonly SelectionItemRepository mySelectionItemRepository;
    private readonly ArgumentCompletionManager myArgumentCompletionManager;

    public SelectedItemProviderFactory(ISolution solution, SelectionItemRepository selectionItemRepository, ArgumentCompletionManager argumentCompletionManager)
    {
        mySolution = solution;
        mySelectionItemRepository = selectionItemRepository;
        myArgumentCompletionManager = argumentCompletionManager;
    }

    public ISelectedItemProvider InitializeModelAndGetProvider(RdPsModuleBackendModel model, RdPmcMode mode, Lifetime lifetime)
    {
        // Both pairs are reset before the mode check, so every connection starts with no current
        // or last item in either mode.
        model.SelectedProjectItem.SetValue(GetEmptySelectedItemPair());
        model.SelectedSourceItem.SetValue(GetEmptySelectedItemPair());

        if (mode == RdPmcMode.UI)
        {
            model.SelectableItemsAvailable.SetValue(true);
            // UI mode returns here, so none of the terminal endpoints or repository subscriptions
            // below are registered.
            return new UISelectedItemProvider(mySolution.GetProtocolSolution().GetRdFrontendBackendModel());
        }

        RegisterTerminalEndpoints(model, lifetime);

        return new TerminalSelectedItemProvider(model);
    }

    private void RegisterTerminalEndpoints(RdPsModuleBackendModel model, Lifetime connectionLifetime)
    {
        model.CompleteSourceItem.SetSync(myArgumentCompletionManager.CompleteSelectableSourceItems);
        model.CompleteProjectItem.SetSync(myArgumentCompletionManager.CompleteSelectableProjectItems);

        // A null repository list is answered with an empty list rather than null, so a request
        // made before items load gets an empty result.
        model.GetAvailableProjectItems.SetSync(_ => mySelectionItemRepository.AvailableProjectItems.Value?.Select(i => i.ToPowerShellRd()).ToList() ?? []);
        model.GetAvailableSourceItems.SetSync(_ => mySelectionItemRepository.AvailableSourceItems.Value?.Select(i => i.ToPowerShellRd()).ToList() ?? []);

        // These subscriptions last for the whole connection and keep each selection in step with
        // later list updates. AdviseNotNull skips null values.
        mySelectionItemRepository.AvailableProjectItems.AdviseNotNull(connectionLifetime, items => { UpdateSelectedItem(items, model.SelectedProjectItem.Value); });
        mySelectionItemRepository.AvailableSourceItems.AdviseNotNull(connectionLifetime, items => { UpdateSelectedItem(items, model.SelectedSourceItem.Value); });

        // The nested lifetime lets the readiness watchers be dropped once both lists are present,
        // without ending the connection-long subscriptions above.
        var terminalInitLifetimeDef = connectionLifetime.CreateNested();
        mySelectionItemRepository.AvailableProjectItems.Advise(terminalInitLifetimeDef.Lifetime, _ => CheckIfReady(model, terminalInitLifetimeDef));
        mySelectionItemRepository.AvailableSourceItems.Advise(terminalInitLifetimeDef.Lifetime, _ => CheckIfReady(model, terminalInitLifetimeDef));

    }

    private void CheckIfReady(RdPsModuleBackendModel model, LifetimeDefinition terminalInitLifetimeDef)
    {
        // Readiness needs both lists. For example, if project items arrive first, nothing happens
        // until source items also arrive.
        if (mySelectionItemRepository.AvailableProjectItems.Value != null && mySelectionItemRepository.AvailableSourceItems.Value != null)
        {
            model.SelectableItemsAvailable.SetValue(true);
            terminalInitLifetimeDef.Terminate();
        }
    }

    private static RdSelectedItemPair GetEmptySelectedItemPair()
    {
        var selectedItemPair = new RdSelectedItemPair();
        selectedItemPair.CurrentItem.SetValue(null);
        selectedItemPair.LastItem.SetValue(null);
        return selectedItemPair;
    }


    /// <summary>
    /// With no current item, the first available item is chosen, or the empty placeholder if the
    /// list is empty. If the current Id is gone, the first item replaces it. If the Id remains but
    /// the name changed, the entry is refreshed. Otherwise nothing changes.
    /// </summary>
    private static void UpdateSelectedItem([CanBeNull] SelectableItem[] availableItems, RdSelectedItemPair itemPair)
    {
        if (availableItems == null)
            return;

        var currentItem = itemPair.CurrentItem.Value;
        if (currentItem == null)
        {
            itemPair.CurrentItem.SetValue(availableItems.FirstOrDefault()?.ToPowerShellRd() ?? TerminalSelectedItemProvider.EmptySelectableItem);
            return;
        }

        //Should the current selected item not be in the list anymore the selection is updated to the first entry in the list.
        var item = availableItems.FirstOrDefault(i => i.Id == currentItem.Id);
        if (item == null)
        {
            if (itemPair.LastItem.Value == null)
                itemPair.LastItem.SetValue(currentItem);
            itemPair.CurrentItem.SetValue(availableItems.FirstOrDefault()?.ToPowerShellRd() ?? TerminalSelectedItemProvider.EmptySelectableItem);
            return;
        }

        // Matching is by Id, so a renamed item stays selected and only its displayed data is
        // refreshed.
        if (item.Name != currentItem.Name)
        {
            itemPair.CurrentItem.SetValue(item.ToPowerShellRd());
        }
    }
}
