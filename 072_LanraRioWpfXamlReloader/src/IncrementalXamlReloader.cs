/*
 * Applies edited XAML to objects that are already running. For a FrameworkElement, it parses the
 * old and new markup, preprocesses only the new one, and builds models from both. It matches the
 * old markup to the live tree, diffs the models, plans actions from the diff and executes them,
 * gathering problems in one bag. For an Application or a ResourceDictionary, it loads the whole
 * new markup into the existing object through the loader with a chain of interceptors instead.
 * Every overload holds the extension registry frozen and dirty-property tracking suspended for its
 * whole run.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution;
using LanraRio.Wpf.XamlReloader.Loading;
using LanraRio.Wpf.XamlReloader.Loading.Interceptors;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Planning;
using LanraRio.Wpf.XamlReloader.Preprocessing;
using LanraRio.Wpf.XamlReloader.Preprocessing.Transformations;
using LanraRio.Wpf.XamlReloader.Preserving;
using LanraRio.Wpf.XamlReloader.Preserving.Tracking;
using LanraRio.Wpf.XamlReloader.Problems;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils.Resources;
using LanraRio.Wpf.XamlReloader.Utils;


namespace LanraRio.Wpf.XamlReloader;

/// <summary>
/// The collaborators are supplied by IncrementalXamlReloaderFactory, which builds them from the
/// registry's extension lists.
/// </summary>
internal class IncrementalXamlReloader(
    XamlLiveMatcher matcher,
    StatePreserver statePreserver,
    ReloadPlanner planGenerator,
    ReloadExecutor executor
) : IXamlReloader
{
    private static readonly ILogger ourLogger = LoggerProvider.Create<IncrementalXamlReloader>();

    private static readonly XamlPreprocessor ourPreprocessor = new();
    /// <summary>
    /// One loader instance is shared by every reloader and every call.
    /// </summary>
    private static readonly WpfInternalLoader ourLoader = new(null);

    public ReloadResult Reload(FrameworkElement target, Uri sourceUri, string prevXaml, string nextXaml)
    {
        ourLogger.LogInfo($"Starting incremental hot reload for {target.Display()}");

        // Using declarations dispose in reverse order. The preserved state is therefore restored
        // first, while tracking is still suspended and the registry still frozen.
        using var __ = HotReloadExtensionRegistry.Freeze();
        using var ___ = DirtyPropertyTracker.Suspend();

        using var _ = statePreserver.Preserve(target);

        var problems = new ProblemBag();

        // Malformed markup throws here, before any live object is touched. The using scopes above
        // are still disposed.
        var prevDocument = XDocument.Parse(prevXaml);
        var nextDocument = XDocument.Parse(nextXaml);

        // Only the new document is preprocessed. The previous one stays as written because its
        // index is matched against the live tree below.
        XDocument preprocessedNextDocument = ourPreprocessor.Preprocess(
            nextDocument, [
                new StaticToDynamicConverter()
            ]);

        XamlSourceIndex prevIndex = XamlSourceIndex.Build(prevDocument.Root, ElementKeyResolver.Instance);
        XamlSourceIndex updIndex = XamlSourceIndex.Build(preprocessedNextDocument.Root, ElementKeyResolver.Instance);

        XamlModel prevModel = XamlModel.Parse(prevIndex);
        XamlModel updModel = XamlModel.Parse(updIndex);

        // The live tree is matched against the previous markup's root, because the diff's edits
        // have to be located on objects built from the old XAML.
        var liveIndex = new LiveElementIndex(matcher.Match(target, prevIndex.Root), prevIndex);

        XamlDiff diff = XamlDiff.Create(prevModel, updModel);

        var planContext = new PlanContext(liveIndex, prevModel, updModel, problems);
        ReloadPlan plan = planGenerator.Generate(diff, planContext);

        var executionContext = new ExecutionContext(
            liveIndex, target, target.GetType().Assembly, sourceUri, ourLoader, problems);

        // Execution adds its problems to the same bag as planning, so the result below reports
        // both stages.
        executor.Execute(plan.Actions, executionContext);

        ourLogger.LogInfo($"Incremental hot reload completed for {target.Display()}: {diff.Edits.Count} changes, {plan.Actions.Length} actions");

        return ReloadResult.From(problems);
    }

    public ReloadResult Reload(Application target, Uri sourceUri, string prevXaml, string nextXaml)
    {
        ourLogger.LogInfo("Starting incremental hot reload for Application");

        using var __ = HotReloadExtensionRegistry.Freeze();
        using var ___ = DirtyPropertyTracker.Suspend();

        // No diff is made here: prevXaml is ignored, the full new markup is loaded into the
        // existing Application, and the result is always empty because no ProblemBag is used.
        ourLoader.Load(
            xaml: nextXaml,
            sourceUri: sourceUri,
            localAssembly: target.GetType().Assembly,
            target: target,
            interceptors: [
                new MergedDictionaryPreserver(),
                new ResourceDictionaryClearer(),
                new RuntimeXamlPreprocessor([
                    new StaticToDynamicConverter(),
                    new EventHandlerRebinder(target)
                ])
            ]);

        ourLogger.LogInfo("Incremental hot reload completed for Application");

        return ReloadResult.Create();
    }

    public ReloadResult Reload(ResourceDictionary target, Uri sourceUri, string prevXaml, string nextXaml)
    {
        ourLogger.LogInfo("Starting incremental hot reload for ResourceDictionary");
        using var __ = HotReloadExtensionRegistry.Freeze();
        using var ___ = DirtyPropertyTracker.Suspend();
        // The local assembly comes from the resolver, not from target.GetType() as in the other
        // overloads.
        var assembly = ResourceAssemblyResolver.Resolve(target, sourceUri);

        // Unlike the Application overload, this chain also carries EventSetter and base-URI
        // interceptors, and no StatePreserver scope is opened.
        ourLoader.Load(
            xaml: nextXaml,
            sourceUri: sourceUri,
            localAssembly: assembly,
            target: target,
            interceptors: [
                new EventSetterPreserver(),
                new TargetBaseUriPreserver(),
                new MergedDictionaryPreserver(),
                new ResourceDictionaryClearer(),
                new RuntimeXamlPreprocessor([
                    new StaticToDynamicConverter(),
                    new EventSetterStripper(),
                    new EventHandlerRebinder(target)
                ])
            ]);

        ourLogger.LogInfo("Incremental hot reload completed for ResourceDictionary");

        return ReloadResult.Create();
    }
}
