/*
 * Builds a fully wired IncrementalXamlReloader. It installs the global logger factory, gives the
 * registry's dirty-property rules to the tracker, and builds the matcher, state preserver, planner
 * and executor. The preserver and planner receive the registry's live views, not copies of them.
 */
using System;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Planning;
using LanraRio.Wpf.XamlReloader.Preserving;
using LanraRio.Wpf.XamlReloader.Preserving.Tracking;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Execution;

namespace LanraRio.Wpf.XamlReloader;

internal static class IncrementalXamlReloaderFactory
{
    public static IncrementalXamlReloader Create(Func<string,ILogger> loggerFactory)
    {
        LoggerProvider.SetLoggerFactory(loggerFactory);
        DirtyPropertyTracker.RegisterRules(HotReloadExtensionRegistry.DirtyPropertyRules);

        var matcher = new XamlLiveMatcher();
        var statePreserver = new StatePreserver(HotReloadExtensionRegistry.StateSavers);
        var planGenerator = new ReloadPlanner(HotReloadExtensionRegistry.OperationExpanders, HotReloadExtensionRegistry.ActionGenerators);
        var executor = new ReloadExecutor();

        return new IncrementalXamlReloader(matcher, statePreserver, planGenerator, executor);
    }
}
