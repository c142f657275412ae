/*
 * Resolves the selected source or project in terminal mode from a pair of current and last items
 * held in the PowerShell model. When a last item is still recorded, the user is asked whether to
 * go on with the auto-selected replacement, and the record is cleared afterwards. Both public
 * methods share one routine and differ only in the prompt texts.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Rd.Base;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.NuGet.Exceptions;
using JetBrains.Rider.PMC.Plugin.Protocol;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.PMC.Plugin.DefaultItemSelection;

public class TerminalSelectedItemProvider : ISelectedItemProvider
{
    /// <summary>
    /// Placeholder that means nothing is selected. A current item equal to it yields null, the same
    /// as a missing item.
    /// </summary>
    public static readonly RdSelectableItem EmptySelectableItem = new(string.Empty, "<none>");

    private RdPsModuleBackendModel _model;

    public TerminalSelectedItemProvider(RdPsModuleBackendModel model)
    {
        _model = model;
    }

    public Task<SelectableItem?> GetSelectedSourceItemAsync(ICmdletOperations operations, Lifetime lifetime)
    {
        return GetSelectedItemInternalAsync(
            _model.SelectedSourceItem,
            operations,
            "Selected package source unavailable",
            (oldItemName, newItemName) =>
                $"The package source '{oldItemName}' is no longer available. '{newItemName}' has been auto-selected instead.\nDo you want to continue with this source?",
            "Continue with the new source",
            "Cancel the operation",
            lifetime);
    }

    public Task<SelectableItem?> GetSelectedProjectItemAsync(ICmdletOperations operations, Lifetime lifetime)
    {
        return GetSelectedItemInternalAsync(
            _model.SelectedProjectItem,
            operations,
            "Selected project unavailable",
            (oldItemName, newItemName) =>
                $"The project '{oldItemName}' is no longer available. '{newItemName}' has been auto-selected instead.\nDo you want to continue with this project?",
            "Continue with the new project",
            "Cancel the operation",
            lifetime);
    }

    private static async Task<SelectableItem?> GetSelectedItemInternalAsync(
        IViewableProperty<RdSelectedItemPair> selectedItemPair,
        ICmdletOperations operations,
        string promptTitle,
        Func<string, string, string> promptMessageFormatter,
        string yesChoiceText,
        string noChoiceText,
        Lifetime lifetime)
    {
        var currentItem = selectedItemPair.Value.CurrentItem.Value;
        var lastItem = selectedItemPair.Value.LastItem.Value;

        if (currentItem is null || currentItem.Equals(EmptySelectableItem)) return null;
        // A null LastItem means the selection was not replaced, so the current item is returned
        // without a prompt.
        if (lastItem is null) return currentItem.FromRd();

        // Yes is choice 0 and No is choice 1, and No is the default. The ampersand marks the
        // access key in PowerShell prompt labels.
        var answer = await operations.CreatePromptAsync(
            lifetime,
            promptTitle,
            promptMessageFormatter(lastItem.Name, currentItem.Name),
            [
                new PowerShellPromptChoice("&Yes", yesChoiceText),
                new PowerShellPromptChoice("&No", noChoiceText)
            ],
            1
        );

        // LastItem is cleared once the prompt completes, whatever the answer. The next call with
        // the same selection therefore returns without prompting again.
        selectedItemPair.Value.LastItem.SetValue(null);

        // Answer 1 (No) cancels the cmdlet by throwing SelectionCancelledException. Any other
        // answer returns the current item.
        return answer switch
        {
            1 => throw new SelectionCancelledException(),
            _ => currentItem.FromRd()
        };
    }
}
