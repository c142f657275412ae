/*
 * Builds the Down and Up call-tree request processors for a snapshot timeline from one shared data
 * pipeline. Build gathers the injected providers into a serializable input, moving local ones to
 * the main thread where possible. It passes that input to BuildLocalOrRemote together with the
 * static BuildRemotePipeline and keeps only the resulting tree-service provider.
 * BuildRemotePipeline turns the current root prefix into a root path and decides whether that path
 * lies inside a per-thread subsystem. It then chooses the node accessor and the root ordering on
 * that basis and combines these into a versioned CallTreeService.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Metadata;
using JetBrains.Common.Util.Remoting;
using JetBrains.Common.Util.RemotableTree;
using JetBrains.DotTrace.Common.DalInterface.CallTree;
using JetBrains.DotTrace.Common.DalInterface.CallTree.Dfs;
using JetBrains.DotTrace.Common.DalInterface.CallTree.Payloads;
using JetBrains.DotTrace.Common.DalInterface.Metadata;
using JetBrains.DotTrace.Common.DalInterface.SnapshotDataApi.Payloads;
using JetBrains.DotTrace.Dal.Common.ShellComponents.Settings;
using JetBrains.DotTrace.DataStructures.CallTree;
using JetBrains.DotTrace.DataStructures.Metadata;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.DataStructures.Other.Payloads;
using JetBrains.DotTrace.Features.CallTree;
using JetBrains.DotTrace.Features.CallTree.Backend;
using JetBrains.DotTrace.Features.CallTree.CallTreeBuilder;
using JetBrains.DotTrace.Features.CallTree.CallTreeBuilder.Reader;
using JetBrains.DotTrace.Features.CallTree.Dfs;
using JetBrains.DotTrace.Features.CallTree.Filters;
using JetBrains.DotTrace.Features.CallTree.Other;
using JetBrains.DotTrace.Features.CallTree.Roots;
using JetBrains.DotTrace.Features.Metadata;
using JetBrains.DotTrace.Features.SavedState;
using JetBrains.DotTrace.Features.SnapshotSelector.Selectors.DalAdapters;
using JetBrains.Lifetimes;

namespace JetBrains.DotTrace.Sdk.SnapshotComponents.Timeline
{
  /// <summary>
  /// Holds the providers a timeline call tree is built from; Build can be called on any instance,
  /// and everything it produces hangs off the data pipe's lifetime.
  /// </summary>
  public abstract class Component<TPayload, TPtr>
    where TPayload : struct, ICallTreePayload<TPayload>
    where TPtr : struct, IEquatable<TPtr>
  {
    [NotNull]
    private readonly ICacheProviderContainer<IAccessor<IMetadataReaderMerged>> myMetadataProviderContainer;
    [NotNull]
    private readonly IMethodPrinter myMethodPrinter;
    [NotNull]
    private readonly ICallTreeHistoryManager<TPayload> myHistoryManager;
    [NotNull]
    private readonly IRemotablePairContainer<DataPipeLifetime> myLifetimeContainer;
    [NotNull]
    private readonly IPayloadPresentersProvider<TPayload> myPayloadPresentersProviderContainer;
    [NotNull]
    private readonly IProviderContainer<IPayloadPresenters<TPayload>> myPayloadPresenterContainer;
    [NotNull]
    private readonly IProviderContainer<IPayloadNormalizer<TPayload>> myPayloadNormalizerContainer;
    /// <summary>
    /// Supplies the current root provider, whose prefix decides which part of the tree the service
    /// is built for.
    /// </summary>
    [NotNull]
    private readonly ICallTreeRootsStack myRootsStack;
    [NotNull]
    private readonly IRemotableReference<ICallTreePayloadsSource<TPtr, TPayload>>
      myCallTreePayloadsComponent;
    [NotNull]
    private readonly CallTreePresentationSettingsComponent myCallTreePresentationSettings;
    [NotNull]
    private readonly IRemotableReference<IProviderContainer<ICallTreeAccessors<TPtr>>> myTreeAccessorsContainer;
    [NotNull]
    private readonly IRemotableReference<CallTreeFilterInputComponents<TPtr>> myRemoteComponents;
    [NotNull]
    private readonly IRemotableReference<ICallTreeRootProvider<TPtr>> myCallTreeRootProvider;
    [NotNull]
    private readonly IExcludedNodesProvider myExcludedNodesProvider;
    [NotNull]
    private readonly ISnapshotStateStorageProvider mySnapshotStateAccessorContainerProvider;
    [NotNull]
    private readonly IRemotableReference<IProviderContainer<IRootsSplitter<TPtr>>> myRootsSplitterProvider;
    /// <summary>
    /// Optional; when null, the pipeline finds no thread powers and orders roots without power
    /// values.
    /// </summary>
    [CanBeNull]
    private readonly IRemotableReference<IProviderContainer<ThreadPowersInfo<TPtr>>> myThreadPowersProvider;

    /// <summary>
    /// Only stores its arguments; all pipeline wiring is deferred to Build.
    /// </summary>
    public Component(
      [NotNull] ICacheProviderContainer<IAccessor<IMetadataReaderMerged>> metadataProviderContainer, 
      [NotNull] IMethodPrinter methodPrinter, 
      [NotNull] ICallTreeHistoryManager<TPayload> historyManager, 
      [NotNull] IRemotablePairContainer<DataPipeLifetime> lifetimeContainer,
      [NotNull] IPayloadPresentersProvider<TPayload> payloadPresentersProviderContainer, 
      [NotNull] IProviderContainer<IPayloadPresenters<TPayload>> payloadPresenterContainer,
      [NotNull] IProviderContainer<IPayloadNormalizer<TPayload>> payloadNormalizerContainer, 
      [NotNull] ICallTreeRootsStack rootsStack,
      [NotNull] IRemotableReference<ICallTreePayloadsSource<TPtr, TPayload>> callTreePayloadsComponent,
      [NotNull] CallTreePresentationSettingsComponent callTreePresentationSettings,
      [NotNull] IRemotableReference<IProviderContainer<ICallTreeAccessors<TPtr>>> treeAccessorsContainer,
      [NotNull] IRemotableReference<CallTreeFilterInputComponents<TPtr>> remoteComponents,
      [NotNull] IRemotableReference<ICallTreeRootProvider<TPtr>> callTreeRootProvider,
      [NotNull] IExcludedNodesProvider excludedNodesProvider, 
      [NotNull] ISnapshotStateStorageProvider snapshotStateAccessorContainerProvider,
      [NotNull] IRemotableReference<IProviderContainer<IRootsSplitter<TPtr>>> rootsSplitterProvider,
      [CanBeNull] IRemotableReference<IProviderContainer<ThreadPowersInfo<TPtr>>> threadPowersProvider)
    {
      myMetadataProviderContainer = metadataProviderContainer;
      myMethodPrinter = methodPrinter;
      myHistoryManager = historyManager;
      myLifetimeContainer = lifetimeContainer;
      myPayloadPresentersProviderContainer = payloadPresentersProviderContainer;
      myPayloadPresenterContainer = payloadPresenterContainer;
      myPayloadNormalizerContainer = payloadNormalizerContainer;
      myRootsStack = rootsStack;
      myCallTreePayloadsComponent = callTreePayloadsComponent;
      myCallTreePresentationSettings = callTreePresentationSettings;
      myTreeAccessorsContainer = treeAccessorsContainer;
      myRemoteComponents = remoteComponents;
      myCallTreeRootProvider = callTreeRootProvider;
      myExcludedNodesProvider = excludedNodesProvider;
      mySnapshotStateAccessorContainerProvider = snapshotStateAccessorContainerProvider;
      myRootsSplitterProvider = rootsSplitterProvider;
      myThreadPowersProvider = threadPowersProvider;
    }

    #region BuildTreeRequestProcessor

    /// <summary>
    /// Item1 of the returned tuple is the Down processor and Item2 the Up processor; both read from
    /// the same tree-service provider, so one pipeline feeds both directions.
    /// </summary>
    public Tuple<CallTreeRequestProcessor<TPayload>, CallTreeRequestProcessor<TPayload>> Build()
    {
      var pipeLifetime = myLifetimeContainer.Data;
      var payloadsNormalizer = myPayloadNormalizerContainer.Data;
      // Only the Prefix of each root is kept, since BuildRemotePipeline needs just the path the
      // tree is rooted at.
      var currentRootProvider = myRootsStack.CurrentRootProvider.Transform(r => r.Prefix);
      var excludedPathsNodes = myExcludedNodesProvider.Nodes;
      // The comm taken from the pipe lifetime both moves local providers to the main thread and
      // decides, in BuildLocalOrRemote, where the pipeline is built.
      var remoteComm = pipeLifetime.GetComm();

      // Starts as false, so at the tree root the roots are not treated as thread-split unless this
      // value changes.
      var groupedByThreadProvider = DataProviders.Create(false).AddCoherentMarkerByMarkerType(x => new GroupByThreadCoherentMarker(x)); 
      // References that are already remotable pass through unchanged, while local providers are
      // wrapped with SwitchRemoteToMainThreadIfPossible before going into the serializable struct.
      var remoteInput = new RemotePipelineInput
      {
        GroupedByThread = groupedByThreadProvider.SwitchRemoteToMainThreadIfPossible(remoteComm),
        CallTreePayloadsComponent = myCallTreePayloadsComponent,
        PayloadsNormalizer = payloadsNormalizer.SwitchRemoteToMainThreadIfPossible(remoteComm),
        CallTreeRootProvider = myCallTreeRootProvider,
        CurrentRootPrefix = currentRootProvider.SwitchRemoteToMainThreadIfPossible(remoteComm),
        RemoteComponents = myRemoteComponents,
        SupportAsyncs = myCallTreePresentationSettings.AsyncSupport.SwitchRemoteToMainThreadIfPossible(remoteComm),
        TreeAccessorsContainer = myTreeAccessorsContainer,
        PipeLifetime = pipeLifetime,
        ExcludedPaths = excludedPathsNodes.Provider.ToArray().SwitchRemoteToMainThreadIfPossible(remoteComm),
        RootsSplitter = myRootsSplitterProvider,
        ThreadPowersInfo = myThreadPowersProvider,
      };
      // Of everything BuildRemotePipeline returns, only TreeServiceProvider is used here.
      var remoteServices = remoteInput.BuildLocalOrRemote(remoteComm, BuildRemotePipeline)
        .Apply(c => c.TreeServiceProvider);

      // The same services and lifetime serve both directions; only CallTreeDirection differs
      // between the two processors.
      var downCpuRequestProcessor = CallTreeModelHelpers.CreateTreeRequestProcessor(
        pipeLifetime, remoteServices, CallTreeDirection.Down);
      var upCpuRequestProcessor = CallTreeModelHelpers.CreateTreeRequestProcessor(
        pipeLifetime, remoteServices, CallTreeDirection.Up);
      return Tuple.Create(downCpuRequestProcessor, upCpuRequestProcessor);
    }
    
    /// <summary>
    /// Being static, it reads nothing from the Component instance, only from input, so the whole
    /// pipeline is assembled from what the struct carries.
    /// </summary>
    private static RemotePipelineOutput BuildRemotePipeline([NotNull] RemotePipelineInput input)
    {
      var groupedByThread = input.GroupedByThread.Value;
      var dataSource = input.CallTreePayloadsComponent.Value;
      var prefixProvider = input.CurrentRootPrefix.Value;
      var asyncsSupported = input.SupportAsyncs.Value;
      var treeAccessorsContainer = input.TreeAccessorsContainer.Value;
      var remoteComponents = input.RemoteComponents.Value;
      var pipeLifetime = input.PipeLifetime.Value;
      var excludedPathsProvider = input.ExcludedPaths.Value;
      var payloadsNormalizer = input.PayloadsNormalizer.Value;
      var rootsSplitterProvider = input.RootsSplitter.Value.Data;
      // ThreadPowersInfo may be null, so the null-conditional leaves threadPowersProvider null
      // rather than throwing.
      var threadPowersProvider = input.ThreadPowersInfo?.Value.Data;

      // Turns the current prefix into its path; every downstream chain (subsystem flag, root
      // access data, continuation and await payloads) is driven by this provider.
      var rootProvider = prefixProvider.TransformSafe(p => p.Path).SkipIfEquals();
      // At the tree root the result follows the grouped-by-thread flag; below it, it is true only
      // when the path starts at a thread root. For example, the root path with grouping off gives
      // false.
      var inSubsystemRootProvider = rootProvider.Combine(groupedByThread, 
        (p, grouped) => p.IsRoot() ? grouped : p.StartsWithAThreadRoot()); 
      // Maps every payload update to TVoid, so consumers learn that payloads changed without
      // receiving them.
      IDataProvider<TVoid> callTreePayloadsProgressSource = dataSource.PayloadsWithSubsystemFilter.ToMainThread()
        .Transform(_ => default(TVoid));
      // Wraps each tree-accessors value in a reader with indexes; SelectSafe and TransformSafe
      // below read from the same container.
      var nodesAccessor = treeAccessorsContainer.Data
        .SelectSafe(t => CallTreeReaderWithIndexes.CreateReaderWithIndexesAccessorProvider(t));
      var fuidsMatcher = treeAccessorsContainer.Data.TransformSafe(t => t.FuidsMatcher);
      var rootAccessDataProvider = input.CallTreeRootProvider.Value.Data;
      // Builds both the split and the merged node accessors, each paired with its excluded paths,
      // from the root access data. Async support, the fuid matcher and the exclusions are all
      // applied at this point.
      var nodesAccessorsProvider = rootAccessDataProvider.BuildNodesAccessors(rootsSplitterProvider, nodesAccessor,
        asyncsSupported, remoteComponents.AsyncMethodServices, remoteComponents.AsyncMethodCallTreeServices, 
        fuidsMatcher, excludedPathsProvider, pipeLifetime);

      // With no thread powers supplied, ?? falls back to a provider of null dictionaries.
      var fuidToPowerForRoots = threadPowersProvider.TransformSafe(p => p.FuidToPower) ?? 
                                 DataProviders.Null<Dictionary<FunctionUIDm, double>>();
      // Inside a thread subsystem the power dictionary is used; otherwise the null provider is
      // selected, so power ordering applies only there.
      var fuidPowerProviderForRoots = inSubsystemRootProvider
        .Select(fuidToPowerForRoots, DataProviders.Null<Dictionary<FunctionUIDm, double>>());
      
      // Builds a root comparison from the current power dictionary, producing a new comparer
      // whenever that dictionary changes.
      var treeRootsComparerProvider = fuidPowerProviderForRoots
        .TransformSafe<Dictionary<FunctionUIDm, double>, Comparison<TreeNode<CallTreeNodeId, CallTreeNodeInfo<TPayload>>>>(
        fuidToPower =>
        (x, y) =>
        {
          // The negation sorts higher power first. For example, powers 2.0 for x and 5.0 for y
          // give -(−1) = 1, so y comes before x. Each compared root's fuid must be a key, since
          // the dictionary indexer is used.
          int compareResult = -fuidToPower[x.Key.Fuid].CompareTo(fuidToPower[y.Key.Fuid]);
          if (compareResult != 0)
            return compareResult;
          // Equal powers fall back to the service's ordinary node comparison, so the order stays
          // total.
          return CallTreeService<TPtr, TPayload>.CompareTreeNodes(x, y);
        });
      // The payloads are converted once here and shared by the prefix loader, the tree service and
      // both diff providers.
      var callTreePayloads = dataSource.PayloadsWithSubsystemFilter.ToMainThread().Transform(p => p.ToCallTreePayloads());
      var functionSystenessAccessor = remoteComponents.FunctionSystemness.Transform(
        systenessAccessor =>
          FuncAccessor.Create<FuncDataMapper<FunctionUIDm, bool>>(lifetime =>
          {
            var systemness = systenessAccessor.Get(lifetime);
            // Thread roots never count as system functions; any other fuid takes its value from
            // the systemness map read under the accessor's lifetime.
            return new FuncDataMapper<FunctionUIDm, bool>(fuid => !fuid.IsThreadRoot && systemness[fuid]);
          }));
      // A true subsystem flag selects the split accessor and false the merged one; the same flag
      // is exported as UseSplittedNodesAccessor.
      var loadSingleNodeNodeAccessorProvider = inSubsystemRootProvider.Select(nodesAccessorsProvider.Transform(
        a => new CallTreeNodesAccessor<TPtr>(a.SplittedNodesAccessor, a.ExcludedPaths)),
        nodesAccessorsProvider.Transform(a => new CallTreeNodesAccessor<TPtr>(a.MergedNodesAccessor,
          a.ExcludedPaths)));
      // For a requested prefix, the payloads are switched to the thread pool and combined with the
      // chosen accessor, systemness and matcher to load prefix info there. The result is then
      // switched back to the main thread.
      var loadCallTreePrefixInfo = new LoadCallTreePrefixInfo<TPayload>(
        prefix => callTreePayloads.SwitchToThreadPool(pipeLifetime)
          .Combine(loadSingleNodeNodeAccessorProvider.Switch(), functionSystenessAccessor.Switch(), 
            fuidsMatcher.Switch(), (payloads, accessor, systemness, matcher, controller) => 
              CallTreePrefixHelper.LoadPrefixInfo(accessor.NodesAccessor, payloads, prefix, systemness, matcher, controller))
          .SwitchToMainThread());
      // Captured by the lambda below, so each rebuilt service gets the next number: the first gets
      // 0, the next 1, and so on.
      int treeVersion = 0;
      // A new CallTreeService is created whenever any of the six inputs changes, including a
      // switch between split and merged accessors or a new root comparer.
      var treeService = loadSingleNodeNodeAccessorProvider.Combine(
          callTreePayloads, 
          remoteComponents.AsyncMethodServices, fuidsMatcher,
          payloadsNormalizer, treeRootsComparerProvider, 
          (nodes, payloads, asyncServices, matcher, normalizer, rootsComparer) =>
              {
                var treeNodesAccessor = nodes.NodesAccessor;
                var asyncMethodService = asyncServices;
                var treeFuidsMatcher = matcher;
                var payloadsForBuilding = payloads;
                var requestedNormalizer = normalizer;
                var comparer = rootsComparer;
                return new CallTreeService<TPtr, TPayload>(treeNodesAccessor, asyncMethodService, treeFuidsMatcher,
                  payloadsForBuilding, requestedNormalizer, comparer, treeVersion++);
              })
        .DeferUpdate();

      // Pairs the root path with the currently selected accessor so consumers get the path
      // together with its access data.
      var rootWithAccessDataProvider = rootProvider.Combine(
        loadSingleNodeNodeAccessorProvider,
        CallTreePathHelpers.PathAndAccessDataLoader);
      // Passes ComputeDiff two transforms of the node, one with continuation aggregation on and
      // one with it off, evaluated against the shared payloads and accessor.
      var continuationsPayloadProvider = rootProvider.ComputeDiff(node => node.ChangeAggregateContinuations(true), 
        node => node.ChangeAggregateContinuations(false), pipeLifetime, callTreePayloads, loadSingleNodeNodeAccessorProvider);
      var awaitsPayloadProvider = rootProvider.ComputeDiff(node => node.ChangeAggregateAwaits(true), 
        node => node.ChangeAggregateAwaits(false), pipeLifetime, callTreePayloads, loadSingleNodeNodeAccessorProvider);

      // Most providers are bound to the pipe lifetime with InjectLifetime; PrefixLoader,
      // CallTreePayloads and the progress source are passed as built.
      return new RemotePipelineOutput
      {
        TreeServiceProvider = treeService.InjectLifetime(pipeLifetime),
        PrefixLoader = loadCallTreePrefixInfo,
        CallTreePayloads = callTreePayloads,
        CallTreePayloadsProgressSource = callTreePayloadsProgressSource,
        RootWithAccessData = rootWithAccessDataProvider.InjectLifetime(pipeLifetime),
        ContinuationsPayload = continuationsPayloadProvider.InjectLifetime(pipeLifetime),
        AwaitsPayload = awaitsPayloadProvider.InjectLifetime(pipeLifetime),
        HasContinuations = rootProvider.BuildHasContinuationsProvider(
          remoteComponents.AsyncMethodCallTreeServices, loadSingleNodeNodeAccessorProvider, pipeLifetime),
        FuidToPowerProvider = fuidPowerProviderForRoots.InjectLifetime(pipeLifetime),
        UseSplittedNodesAccessor = inSubsystemRootProvider.InjectLifetime(pipeLifetime)
      };
    }

    /// <summary>
    /// Marked serializable so it can be handed to BuildLocalOrRemote with the comm; it carries only
    /// remotable references and the lifetime pair.
    /// </summary>
    [Serializable]
    private struct RemotePipelineInput
    {
      public IRemotableReference<IDataProvider<bool>> GroupedByThread;
      public IRemotableReference<ICallTreePayloadsSource<TPtr, TPayload>> CallTreePayloadsComponent;
      public IRemotableReference<IDataProvider<CallTreeRootPrefix>> CurrentRootPrefix;
      public IRemotableReference<IDataProvider<bool>> SupportAsyncs;
      public IRemotableReference<IDataProvider<CallTreePath[]>> ExcludedPaths;
      public IRemotableReference<IProviderContainer<ICallTreeAccessors<TPtr>>> TreeAccessorsContainer;
      public IRemotableReference<CallTreeFilterInputComponents<TPtr>> RemoteComponents;
      /// <summary>
      /// Gives the pipeline the lifetime that its thread-pool work and injected providers are tied
      /// to.
      /// </summary>
      public IRemotablePair<DataPipeLifetime> PipeLifetime;
      public IRemotableReference<ICallTreeRootProvider<TPtr>> CallTreeRootProvider;
      public IRemotableReference<IDataProvider<IPayloadNormalizer<TPayload>>> PayloadsNormalizer;
      public IRemotableReference<IProviderContainer<IRootsSplitter<TPtr>>> RootsSplitter;
      /// <summary>
      /// The only member that may be null; BuildRemotePipeline checks it before reading Value.
      /// </summary>
      [CanBeNull] public IRemotableReference<IProviderContainer<ThreadPowersInfo<TPtr>>> ThreadPowersInfo;
    }

    /// <summary>
    /// Returned by BuildRemotePipeline; Build reads only TreeServiceProvider from it.
    /// </summary>
    private struct RemotePipelineOutput
    {
      public IDataProvider<ICallTreeService<TPayload>> TreeServiceProvider;
      public IDataProvider<TVoid> CallTreePayloadsProgressSource;
      public IDataProvider<CallTreePathWithAccessData<TPtr>> RootWithAccessData;
      public IDataProvider<TypedPayload<TPayload>> ContinuationsPayload;
      public IDataProvider<bool> HasContinuations;
      public IDataProvider<TypedPayload<TPayload>> AwaitsPayload;
      public LoadCallTreePrefixInfo<TPayload> PrefixLoader;
      public IDataProvider<CallTreePayloads<TPtr, TPayload>> CallTreePayloads;
      public IDataProvider<Dictionary<FunctionUIDm, double>> FuidToPowerProvider;
      /// <summary>
      /// Mirrors the subsystem flag: true when the split accessor and power-based root order are in
      /// effect.
      /// </summary>
      public IDataProvider<bool> UseSplittedNodesAccessor;
    }
    #endregion
  }
}
