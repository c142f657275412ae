/*
 * Supplies selections in UI mode by reading the frontend model's selected NuGet source and default
 * project directly, converted with FromRd, or null when unset. No prompt is shown, and the
 * returned task is already completed.
 */
using JetBrains.Rider.PMC.Plugin.Model.Frontend;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.Protocol;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.PMC.Plugin.DefaultItemSelection;

public class UISelectedItemProvider : ISelectedItemProvider
{
    private readonly RdFrontendBackendModel _model;

    public UISelectedItemProvider(RdFrontendBackendModel model)
    {
        _model = model;
    }

    public Task<SelectableItem?> GetSelectedSourceItemAsync(ICmdletOperations operations, Lifetime lifetime)
    {
        return Task.FromResult(_model.SelectedNuGetSource.Value?.FromRd());
    }

    public Task<SelectableItem?> GetSelectedProjectItemAsync(ICmdletOperations operations, Lifetime lifetime)
    {
        return Task.FromResult(_model.SelectedDefaultProject.Value?.FromRd());
    }
}
