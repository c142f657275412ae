/*
 * Keeps the package sources and projects that can be chosen as viewable properties that other
 * components can watch. A NuGet config change rebuilds the source list from the enabled feeds.
 * Once the project cache reports its initialization state, cache changes rebuild the project list.
 * Both properties stay null until their first rebuild, so null means "not computed yet" rather
 * than "empty".
 */
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.Rd.Base;
using JetBrains.Rider.PMC.Plugin.NuGet;
using JetBrains.Rider.PMC.Plugin.Protocol;
using JetBrains.Util;
using NuGet.ProjectManagement;

namespace JetBrains.Rider.PMC.Plugin.DefaultItemSelection;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class SelectionItemRepository : IStartupActivity
{
    /// <summary>
    /// Pseudo-source that stands for every enabled feed. Its id is a fixed marker string, not a
    /// feed URL.
    /// </summary>
    public static readonly SelectableItem AllNuGetSources = new("__Rider.PMC.All.Sources.Id", "All");

    private readonly ILogger _logger;
    private readonly PMCNuGetSolutionManager _nuGetSolutionManager;

    public SelectionItemRepository(
        ILogger logger,
        Lifetime lifetime,
        NuGetConfigManager nuGetConfigManager,
        PMCNuGetSolutionManager nuGetSolutionManager,
        NuGetProjectCache projectCache)
    {
        _logger = logger;
        _nuGetSolutionManager = nuGetSolutionManager;
        AvailableSourceItems = new ViewableProperty<SelectableItem[]?>(null);
        AvailableProjectItems = new ViewableProperty<SelectableItem[]?>(null);

        nuGetConfigManager.EffectiveConfig.Change.Advise(lifetime, UpdateNugetSources);

        // The project list is not built until the cache's initialization state is raised. The
        // handler then subscribes to later cache changes and builds the list once straight away,
        // so it does not wait for the first change.
        projectCache.IsInitialized.Change.Advise_RaisingFront(lifetime, () =>
        {
            projectCache.Changed.Advise(lifetime, UpdateDefaultProjects);

            UpdateDefaultProjects();
        });
    }

    public IViewableProperty<SelectableItem[]?> AvailableSourceItems { get; }
    public IViewableProperty<SelectableItem[]?> AvailableProjectItems { get; }

    private void UpdateDefaultProjects()
    {
        // Projects for which GetProjectNames returns null are dropped. The rest use the project id
        // as Id and the safe name as Name. With no projects the property becomes an empty array,
        // not null.
        var projects = _nuGetSolutionManager.GetNuGetProjects()
            .Select(p =>
            {
                var projectNames = _nuGetSolutionManager.GetProjectNames(p);
                var safeName = _nuGetSolutionManager.GetNuGetProjectSafeName(p);
                return projectNames is null ? null : new SelectableItem(projectNames.ProjectId, safeName);
            })
            .Where(p => p is not null)
            .ToList();
        AvailableProjectItems.SetValue(projects!.ToArray());

        _logger.Verbose($"Available project items updated: {AvailableProjectItems.Value!.ToStringWithCount()}");
    }

    private void UpdateNugetSources(PropertyChangedEventArgs<NuGetSmartConfig> eventArgs)
    {
        // Notifications that carry no new config leave the current source list as it is.
        if (!eventArgs.HasNew) return;

        var enabledFeeds = eventArgs.New.Valid.EnabledFeeds;
        var sources = enabledFeeds
            .Select(f => new SelectableItem(f.Url, f.Name));

        // The All entry is added only when there is more than one enabled feed. One feed gives
        // [feed], three give [All, f1, f2, f3], and none gives an empty array.
        if (enabledFeeds.Length > 1) sources = sources.Prepend(AllNuGetSources);

        AvailableSourceItems.SetValue(sources.ToArray());

        _logger.Verbose($"Available source items updated: {AvailableSourceItems.Value!.ToStringWithCount()}");
    }
}
