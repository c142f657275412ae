/*
 * Contract for getting the package source and the project a cmdlet should use, asynchronously,
 * with null when nothing is selected.
 */
using JetBrains.Annotations;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.PMC.Plugin.DefaultItemSelection;

public interface ISelectedItemProvider
{
    [ItemCanBeNull] Task<SelectableItem?> GetSelectedSourceItemAsync(ICmdletOperations operations, Lifetime lifetime);
    [ItemCanBeNull] Task<SelectableItem?> GetSelectedProjectItemAsync(ICmdletOperations operations, Lifetime lifetime);
}
