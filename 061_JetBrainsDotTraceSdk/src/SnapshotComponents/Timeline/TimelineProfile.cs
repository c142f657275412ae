/*
 * Exposes a timeline snapshot as a profile that can be queried for call trees, time ranges, an
 * overview and events. The constructor builds a call-tree request processor and republishes it
 * paired with a fresh node cache and a consistency flag. GetCallTree subscribes to that provider,
 * sends a request for a node's key path and turns the response into SDK tree nodes with an
 * iterative depth-first walk. Each converted node is stored in the current cache under a hash of
 * its function-id path, so GetNode and later GetCallTree calls can find it. Range and time values
 * cross between nanoseconds, measured from the start of the total range, and absolute ticks, once
 * the tick converter has arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Metadata;
using JetBrains.Common.Util.RemotableTree;
using JetBrains.Common.Util.Transforms;
using JetBrains.Common.Util.Units;
using JetBrains.DotTrace.DalInterface.Common.Metadata;
using JetBrains.DotTrace.DataStructures;
using JetBrains.DotTrace.DataStructures.CallTree;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.DotTrace.DataStructures.ViewModelSharedInterfaces;
using JetBrains.DotTrace.Sdk.SnapshotScope;
using JetBrains.DotTrace.Sdk.SnapshotScope.SnapshotModelProxy;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util;
namespace JetBrains.DotTrace.Sdk.SnapshotComponents.Timeline;

/// <summary>
/// Created once per snapshot element; the optional collaborators may be absent, in which case the
/// matching members return null or do nothing.
/// </summary>
[SnapshotComponent(Instantiation.PerElement)]
public class TimelineProfile : IProfile
{
    private readonly Lifetime myLifetime;
    private readonly IMetadataManager myMetadata;
    private readonly FiltersAccess myFiltersAccess;

    /// <summary>
    /// Every processor value is paired with a new, empty dictionary, so cached model nodes belong
    /// to the processor that produced them and are dropped when a new processor is published.
    /// </summary>
    private readonly IDataProvider<ValueWithConsistencyState<Tuple<ITreeRequestProcessor<CallTreeNodeId, CallTreeNodeInfo<LongPayload>, CallTreeNodeUserState>, Dictionary<ulong, TreeNode<CallTreeNodeId, CallTreeNodeInfo<LongPayload>>>>>> myCallTreeProcessorProvider;
    /// <summary>
    /// Null until the tick-converter container first publishes a non-null value; every reader
    /// checks for null before converting.
    /// </summary>
    private volatile TickTimeConverter? myTimeConverter;

    [CanBeNull] private readonly Features.SnapshotComponents.Local.Common.Filters.RangeFilterController myRangeFilterController;
    [CanBeNull] private readonly DataStructures.Other.IViewportRanges myViewportRanges;
    [CanBeNull] private readonly DataStructures.Other.Selection.ISelectedRangeContainer mySelectedRangeContainer;
    [CanBeNull] private readonly TimelineOverviewProvider myOverviewProvider;
    [CanBeNull] private readonly TimelineEventsProvider myEventsProvider;
    /// <summary>
    /// Mirrors the cache of the latest provider value, and is null while that value has none, which
    /// GetNode reports as a recompute in progress.
    /// </summary>
    private Dictionary<ulong, TreeNode<CallTreeNodeId, CallTreeNodeInfo<LongPayload>>> myModelNodesCache;

    public TimelineProfile(
        Lifetime lifetime,
        [NotNull] IDataContainer<IAccessor<IMetadataManager>> metadata,
        [NotNull] FiltersAccess filtersAccess,
        [NotNull] TimelineTreeAccessComponent treeAccess,
        [NotNull] AttributedInputs inputs,
        [NotNull] SnapshotOrigin snapshotOrigin,
        [NotNull] IProviderContainer<ITickTimeConverterContainer> tickTimeConverterContainer,
        [CanBeNull] Features.SnapshotComponents.Local.Common.Filters.RangeFilterController rangeFilterController = null,
        [CanBeNull] DataStructures.Other.IViewportRanges viewportRanges = null,
        [CanBeNull] DataStructures.Other.Selection.ISelectedRangeContainer selectedRangeContainer = null,
        [CanBeNull] TimelineOverviewProvider overviewProvider = null,
        [CanBeNull] TimelineEventsProvider eventsProvider = null)
    {
        if (metadata == null) throw new ArgumentNullException(nameof(metadata));
        if (treeAccess == null) throw new ArgumentNullException(nameof(treeAccess));
        if (snapshotOrigin == null) throw new ArgumentNullException(nameof(snapshotOrigin));
        if (inputs == null) throw new ArgumentNullException(nameof(inputs));
        myFiltersAccess = filtersAccess ?? throw new ArgumentNullException(nameof(filtersAccess));
        myRangeFilterController = rangeFilterController;
        myViewportRanges = viewportRanges;
        mySelectedRangeContainer = selectedRangeContainer;
        myOverviewProvider = overviewProvider;
        myEventsProvider = eventsProvider;
        myLifetime = lifetime;

        FilePath = snapshotOrigin.OriginalInputFile;
        (var requestProcessor, _) = treeAccess.Build();
        myCallTreeProcessorProvider = requestProcessor.Processor.FilterIntermediateUpdates(inputs)
            .Transform(t => Tuple.Create(t, new Dictionary<ulong, TreeNode<CallTreeNodeId, CallTreeNodeInfo<LongPayload>>>()))
            .WithConsistencyState();

        myMetadata = metadata.Data.Get(myLifetime);
        // Only the first non-null container is used to create the converter.
        tickTimeConverterContainer.Data.SubscribeFirstNotNull(myLifetime, container => myTimeConverter = new TickTimeConverter(container.Data.TicksPerSecond));

        // Keeps the shared cache in step with the provider, so GetNode always reads the cache of
        // the current processor.
        myCallTreeProcessorProvider.Subscribe(myLifetime, v => myModelNodesCache = v.HasValue ? v.Value.Item2 : null);
    }

    public FileSystemPath FilePath { get; }
    public IProfileFilters Filter => myFiltersAccess;

    public IProfileTimeInfo TimeInfo
    {
        get
        {
            // Time info is unavailable until both the viewport ranges and the tick converter
            // exist.
            if (myViewportRanges == null || myTimeConverter == null) return null;
            return new TimelineTimeInfo(myViewportRanges, mySelectedRangeContainer, myTimeConverter);
        }
    }

    /// <summary>
    /// Takes nanosecond offsets from the start of the total range and sets an absolute tick range
    /// filter; passing both as null clears the filter. For example, with a total range Left=1000
    /// and Length=500 and offsets converting to 200 and 900 ticks, start is 1200 and end is clamped
    /// from 1900 to 1500.
    /// </summary>
    public void SetTimeRange(long? startNs, long? endNs)
    {
        // Without the controller, the ranges or the converter, the call is silently ignored.
        if (myRangeFilterController == null || myViewportRanges == null || myTimeConverter == null) return;
        if (!startNs.HasValue && !endNs.HasValue)
        {
            myRangeFilterController.SetRangeFilter(null);
            return;
        }
        var total = myViewportRanges.TotalRange.Value;
        var totalStart = (ulong)total.Left;
        var totalEnd = (ulong)(total.Left + total.Length);
        var start = startNs.HasValue
            ? Math.Max(totalStart, totalStart + (ulong)myTimeConverter.ToTicks(startNs.Value))
            : totalStart;
        // A missing bound defaults to the matching edge of the total range, so only one side of
        // the range needs to be given.
        var end = endNs.HasValue
            ? Math.Min(totalEnd, totalStart + (ulong)myTimeConverter.ToTicks(endNs.Value))
            : totalEnd;
        // An empty or inverted range leaves the current filter unchanged rather than clearing it.
        if (start >= end) return;
        myRangeFilterController.SetRangeFilter(ModelRange.FromBorders(start, end));
    }

    /// <summary>
    /// Runs synchronously and returns a completed task, whose result is null when no overview
    /// provider was supplied.
    /// </summary>
    public Task<ITimelineOverview> GetTimelineOverview(int bucketCount = 50) =>
        Task.FromResult<ITimelineOverview>(myOverviewProvider?.GetOverview(bucketCount));

    /// <summary>
    /// Same pattern as the overview: a completed task, with a null result when no events provider
    /// exists.
    /// </summary>
    public Task<ITimelineEvents> GetTimelineEvents(TimelineEventQuery query = null) =>
        Task.FromResult<ITimelineEvents>(myEventsProvider?.GetEvents(query));

    /// <summary>
    /// Only nodes already converted by an earlier GetCallTree call are in the cache; the returned
    /// node has no children attached.
    /// </summary>
    public ITreeNode GetNode(ulong nodeId)
    {
        var cache = myModelNodesCache;
        if (cache == null) throw new Exception("Call tree is being recomputed, retry shortly.");
        if (!cache.TryGetValue(nodeId, out var node))
            throw new Exception($"Node {nodeId} is not found in the cache, which means it's not visited yet.");
        return CreateTreeNode(node, null, cache);
    }

    /// <summary>
    /// Falls back to the default expanding strategy and always applies the SDK's default request
    /// timeout.
    /// </summary>
    public async Task<ITreeNode> GetCallTree(ulong? nodeId, UpdateRequestOptions requestOptions = null) =>
        await RequestCallSubTree(myLifetime, nodeId, requestOptions ?? ExpandingTreeStrategy.Default, SdkDefaults.DefaultTreeRequestTimeout);

    /// <summary>
    /// Builds the SDK subtree in post-order without recursion. On its first visit an expandable
    /// item pushes its children in reverse, so they pop in their original order. On the second
    /// visit, or when the node is not expandable, the item is popped and converted. Assigning
    /// TreeNode appends the result to the parent's Children list, so every child exists before its
    /// parent is built. Children are pushed only when their level is loaded; otherwise the node is
    /// emitted with no children.
    /// </summary>
    private ITreeNode CreateNodeSubTree(Dictionary<ulong, TreeNode<CallTreeNodeId, CallTreeNodeInfo<LongPayload>>> modelNodesCache, [NotNull] TreeNode<CallTreeNodeId, CallTreeNodeInfo<LongPayload>> rootModelNode)
    {
        var stack = new Stack<StackItem>();
        var item = new StackItem(rootModelNode, null);
        stack.Push(item);
        while (stack.Count > 0)
        {
            var stackItem = stack.Peek();
            var modelNode = stackItem.ModelNode;
            if (stackItem.IsVisited || !modelNode.Value.IsExpandable)
            {
                stack.Pop();
                stackItem.TreeNode = CreateTreeNode(modelNode, stackItem.Children, modelNodesCache);
            }
            else
            {
                stackItem.IsVisited = true;
                if (IsTreeLevelLoaded(modelNode.Children))
                    foreach (var child in modelNode.Children.Reverse())
                        stack.Push(new StackItem(child, stackItem));
            }
        }
        // The root item is the last one popped, so its TreeNode is set whenever the loop finishes
        // normally.
        return item.TreeNode ?? throw new InvalidOperationException("Failed to create a tree node");
    }

    private Task<ITreeNode> RequestCallSubTree(Lifetime lifetime, ulong? nodeId, UpdateRequestOptions options, TimeSpan? timeout = null)
    {
        // Continuations run asynchronously, so awaiting code never runs inline inside the
        // processor's response callback or the cancellation callback.
        var tcs = new TaskCompletionSource<ITreeNode>(TaskCreationOptions.RunContinuationsAsynchronously);
        var requestLifetime = new TransientLifetime("RequestCallSubTree");

        // Without a timeout the token is cancelled only when the outer lifetime terminates.
        var cancellationTokenSource = timeout.HasValue ? new CancellationTokenSource(timeout.Value) : new CancellationTokenSource();

        // Both a timeout and outer-lifetime termination fault the task with TimeoutException;
        // TrySetException has no effect if a result already arrived. Disposing the request
        // lifetime removes the subscription and the response handler.
        cancellationTokenSource.Token.Register(() =>
        {
            tcs.TrySetException(new TimeoutException());
            requestLifetime.Dispose();
        });
        lifetime.OnTermination(cancellationTokenSource.Cancel);

        // The subscription handles the current value and later ones until the request lifetime
        // ends, and values without a processor are skipped.
        myCallTreeProcessorProvider.Subscribe(requestLifetime, value =>
        {
            if (!value.HasValue) return;
            try
            {
                var processor = value.Value.Item1;
                var modelNodesCache = value.Value.Item2;
                TreeNode<CallTreeNodeId, CallTreeNodeInfo<LongPayload>> modelNode = null;
                // A null nodeId requests the root: modelNode stays null and the request carries no
                // key path.
                if (nodeId.HasValue && !modelNodesCache.TryGetValue(nodeId.Value, out modelNode))
                    throw new Exception($"Node {nodeId.Value} is not found in the cache, which means it's not been visited yet.");

                void requestOnResponseReceived(TreeUpdateResponse<CallTreeNodeId, CallTreeNodeInfo<LongPayload>> response)
                {
                    try
                    {
                        var node = response.Root;
                        if (node == null) tcs.TrySetResult(null);
                        else
                        {
                            // A response rooted at the synthetic root key is unwrapped to its
                            // first child; an empty root yields a null result.
                            if (CallTreeRootPrefixEx.IsRoot(node.Key))
                            {
                                var child = node.Children.FirstOrDefault();
                                if (child == null)
                                {
                                    tcs.TrySetResult(null);
                                    requestLifetime.Dispose();
                                    return;
                                }
                                node = child;
                            }
                            // Copies the received level into the cached model node, so later walks
                            // and IsTreeLevelLoaded see those children.
                            modelNode?.UpdateChildren(node.Children);
                            tcs.TrySetResult(CreateNodeSubTree(modelNodesCache, node));
                        }
                    }
                    catch (Exception e)
                    {
                        tcs.TrySetException(e);
                    }
                    // Disposing here ends the subscription and detaches the handler after the
                    // first response, whether it succeeded or failed.
                    requestLifetime.Dispose();
                }

                // The handler is attached now and detached when the request lifetime terminates,
                // so each request listens only for its own response.
                requestLifetime.Instance.Bracket(
                    () => processor.ResponseReceived += requestOnResponseReceived,
                    () => processor.ResponseReceived -= requestOnResponseReceived);
                processor.SendRequest(new TreeUpdateRequest<CallTreeNodeId, CallTreeNodeUserState>(modelNode?.KeyPathFromRoot().ToArray(), null, options));
            }
            catch (Exception e)
            {
                tcs.TrySetException(e);
            }
        });

        return tcs.Task;
    }

    // Nodes are expandable by default. When their level is requested from the backend
    // expandable nodes with Children.Count == 0 mean that they don't have any children.
    // However, nodes with children mean that their levels are loaded, but children aren't in the tree.
    private static bool IsTreeLevelLoaded(IEnumerable<TreeNode<CallTreeNodeId, CallTreeNodeInfo<LongPayload>>> modelNodeChildren)
    {
        // For an empty list, All returns true, so a node whose level came back empty counts as
        // loaded.
        return modelNodeChildren.All(child => !child.Value.IsExpandable || child.ChildrenCount > 0);
    }

    /// <summary>
    /// Converts a model node into an SDK node and registers it in the cache. Exclusive cost is
    /// inclusive cost minus the children's inclusive sums; for example, 100 with children 30 and 50
    /// gives 20. The AllCalls node always gets 0. Values are reported in bytes when the
    /// memory-allocations event filter is active, and otherwise as time.
    /// </summary>
    private TreeNode CreateTreeNode([NotNull] TreeNode<CallTreeNodeId, CallTreeNodeInfo<LongPayload>> modelNode, [CanBeNull] IReadOnlyList<ITreeNode> children, Dictionary<ulong, TreeNode<CallTreeNodeId, CallTreeNodeInfo<LongPayload>>> modelNodesCache)
    {
        var functionUID = modelNode.Key.Fuid.ToUid();
        var info = myMetadata.GetCallFrameInfo(functionUID);
        var inclusive = modelNode.Value.Payload.Payload;
        var methodFqn = BuildMethodFqn(info, functionUID);
        var exclusive = modelNode.Key.Fuid == FunctionUIDm.AllCalls ? 0 : inclusive - modelNode.Children.Sum(a => a.Value.Payload.Payload);

        // Ticks are turned into nanoseconds only once the converter exists; before that, raw ticks
        // are returned unchanged.
        long ToUnits(long value, PayloadUnits u) => u switch
        {
            PayloadUnits.Time => myTimeConverter == null ? value : (long)myTimeConverter.ToNanoseconds(value),
            PayloadUnits.Bytes => value,
            _ => throw new ArgumentOutOfRangeException(nameof(u), u, null)
        };

        var nodeUniqueId = GetNodeUniqueId(modelNode);
        // TryAdd keeps the first node stored under an id, so a later node with the same path hash
        // does not replace it.
        modelNodesCache.TryAdd(nodeUniqueId, modelNode);

        var ret = new DotTrace.Sdk.SnapshotScope.TreeNode(nodeUniqueId, methodFqn,
            ToUnits(inclusive, myFiltersAccess.ByEvent.ActiveFilter == myFiltersAccess.ByEvent.MemoryAllocations ? PayloadUnits.Bytes : PayloadUnits.Time),
            ToUnits(exclusive, myFiltersAccess.ByEvent.ActiveFilter == myFiltersAccess.ByEvent.MemoryAllocations ? PayloadUnits.Bytes : PayloadUnits.Time),
            myFiltersAccess.ByEvent.ActiveFilter == myFiltersAccess.ByEvent.MemoryAllocations ? PayloadUnits.Bytes : PayloadUnits.Time, children, modelNode);
        return ret;
    }

    /// <summary>
    /// Only CLR frames fill in the namespace and class; every other frame type puts its whole label
    /// into the method name. The assembly name is null when no module info is found.
    /// </summary>
    private MethodFqn BuildMethodFqn(CallFrameInfo info, FunctionUID fuid)
    {
        var moduleInfo = myMetadata.GetModuleInfo(fuid);
        var assemblyName = moduleInfo.HasValue ? ModuleInfoUnionEx.AssemblyName(moduleInfo.Value) : null;

        switch (info.Type)
        {
            case CallFrameType.ClrFunction:
            case CallFrameType.AggregatedClrFunctions:
                {
                    var clrFunction = info.AsClrFunction;
                    return new MethodFqn(clrFunction.Namespace, clrFunction.ClassName, clrFunction.MethodName, assemblyName);
                }
            case CallFrameType.NativeFunction:
                {
                    var nativeFunction = info.AsNativeFunction;
                    return new MethodFqn("", "", nativeFunction.PrettyName ?? nativeFunction.Name ?? "[Native]", assemblyName);
                }
            case CallFrameType.Synthetic:
                return new MethodFqn("", "", info.AsSynthetic ?? "[Synthetic]", assemblyName);
            case CallFrameType.Module:
                return new MethodFqn("", "", info.AsModuleInfo.Path.Name ?? "[Module]", assemblyName);
            case CallFrameType.Error:
                return new MethodFqn("", "", "[" + info.AsError.Message + "]", assemblyName);
            case CallFrameType.IPAddress:
                // An address frame is labelled with its value in uppercase hexadecimal.
                return new MethodFqn("", "", $"0x{info.AsAddress.Value:X}", assemblyName);
            default:
                return new MethodFqn("", "", "[Unknown]", assemblyName);
        }
    }

    /// <summary>
    /// Walks from the node up to the root, joining function ids with "/" (a leaf 7 under 3 under 1
    /// gives "7/3/1/"). It hashes that text with SHA-256 and reads the first eight bytes as a ulong
    /// in machine byte order. The same call path therefore gets the same id across recomputed
    /// trees.
    /// </summary>
    private static ulong GetNodeUniqueId(TreeNode<CallTreeNodeId, CallTreeNodeInfo<LongPayload>> modelNode)
    {
        var sb = new StringBuilder();
        for (var node = modelNode;
             node != null;
             node = node.Parent)
        {
            sb.Append(node.Key.Fuid.AsUlong());
            sb.Append("/");
        }

        using var sha256 = SHA256.Create();
        var messageBytes = Encoding.UTF8.GetBytes(sb.ToString());
        var hashResult = sha256.ComputeHash(messageBytes);
        return BitConverter.ToUInt64(hashResult, 0);
    }

    /// <summary>
    /// One pending node of the post-order walk, linked to its parent's item so a finished node can
    /// be attached to it.
    /// </summary>
    private class StackItem
    {
        [CanBeNull] private readonly StackItem myParent;
        public readonly TreeNode<CallTreeNodeId, CallTreeNodeInfo<LongPayload>> ModelNode;
        public bool IsVisited;

        public StackItem([NotNull] TreeNode<CallTreeNodeId, CallTreeNodeInfo<LongPayload>> modelNode, [CanBeNull] StackItem parent)
        {
            ModelNode = modelNode ?? throw new ArgumentNullException(nameof(modelNode));
            myParent = parent;
        }

        /// <summary>
        /// Stays null until the first child is attached, which CreateTreeNode receives as "no
        /// children".
        /// </summary>
        [CanBeNull] public List<ITreeNode> Children { get; private set; }

        public ITreeNode TreeNode
        {
            get => treeNode;
            // Setting the value also appends it to the parent's children, so each item must be
            // assigned exactly once to avoid duplicate children.
            set
            {
                myParent?.AddChildren(value);
                treeNode = value;
            }
        }

        private void AddChildren(ITreeNode child)
        {
            Children ??= new List<ITreeNode>();
            Children.Add(child);
        }

        private ITreeNode treeNode;
    }

    /// <summary>
    /// Holds references to the live ranges and selection, so every property reads their current
    /// values rather than a snapshot.
    /// </summary>
    private sealed class TimelineTimeInfo : IProfileTimeInfo
    {
        private readonly IViewportRanges myViewportRanges;
        [CanBeNull] private readonly DataStructures.Other.Selection.ISelectedRangeContainer mySelectedRangeContainer;
        private readonly TickTimeConverter myTimeConverter;

        public TimelineTimeInfo(
            [NotNull] IViewportRanges viewportRanges,
            [CanBeNull] DataStructures.Other.Selection.ISelectedRangeContainer selectedRangeContainer,
            [NotNull] TickTimeConverter timeConverter)
        {
            myViewportRanges = viewportRanges;
            mySelectedRangeContainer = selectedRangeContainer;
            myTimeConverter = timeConverter;
        }

        public long TotalDurationNs
        {
            get
            {
                var range = myViewportRanges.TotalRange.Value;
                // Reports the length of the total range in ticks, converted to nanoseconds.
                return (long)myTimeConverter.ToNanoseconds(range.Length);
            }
        }

        public ulong TicksPerSecond => myTimeConverter.TicksPerSecond;

        public (long startNs, long endNs)? SelectedRangeNs
        {
            get
            {
                if (mySelectedRangeContainer == null) return null;
                var selected = mySelectedRangeContainer.Value;
                if (!selected.HasValue) return null;
                var modelRange = selected.Value;
                var totalRange = myViewportRanges.TotalRange.Value;
                var totalStart = (ulong)totalRange.Left;
                // Expresses the absolute tick selection as nanosecond offsets from the start of
                // the total range, the same frame that SetTimeRange accepts.
                var startNs = (long)myTimeConverter.ToNanoseconds(modelRange.Left - totalStart);
                var endNs = (long)myTimeConverter.ToNanoseconds(modelRange.Right - totalStart);
                return (startNs, endNs);
            }
        }
    }
}
