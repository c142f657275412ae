using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Common.Util;
using JetBrains.DotTrace.Sdk;
using JetBrains.DotTrace.Sdk.SnapshotProcessing;
using JetBrains.dotTrace.SdkDaemon.Protocol;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using FqnNavigator = JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.FqnNavigator;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  /// <summary>
  /// The AI tools of one session over a snapshot: the snapshot opens when the session is created,
  /// and each call awaits it, so a snapshot that cannot open fails every call of its session. The
  /// call graph (running time) is built from the whole call tree on its first use; marks set on its
  /// methods stay for the session.
  /// </summary>
  public sealed class DotTraceAiUser
  {
    private static readonly JsonSerializerOptions ourHumanReadable = new JsonSerializerOptions
    {
      WriteIndented = true,
      Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    private readonly Lifetime myLifetime;
    private readonly FqnNavigator myFqnNavigator;
    private readonly IShellLocks myThreading;
    private readonly IAiActivityReport myReporter;
    private readonly Predicate<ITreeNode> myFilter;
    private readonly Task<IProfile> myProfile;
    private readonly ILogger myLogger = Logger.GetLogger<DotTraceAiUser>();
    [CanBeNull] private CallGraph myGraph;

    public DotTraceAiUser(Lifetime lifetime, [NotNull] DotTrace.Sdk.DotTrace dotTrace, [NotNull] FilePathWithHandle snapshotPath,
      [NotNull] FqnNavigator fqnNavigator, [NotNull] IShellLocks threading, [NotNull] IAiActivityReport reporter, [CanBeNull] Predicate<ITreeNode> filter)
    {
      myLifetime = lifetime;
      myFqnNavigator = fqnNavigator;
      myThreading = threading;
      myReporter = reporter;
      myFilter = filter;
      myProfile = dotTrace.OpenProfile(lifetime, snapshotPath);
    }

    public async Task<string> GetInitialCallTree() => Const.NewCallTreeRootPrefix + await GetSubTree(null);

    public async Task<string> GetSubTree(ulong? nodeId)
    {
      var profile = await myProfile;
      return await new CallTreeTools(profile, myReporter, myFilter).GetSubTree(myLifetime, nodeId, ExpandingTreeStrategy.ExpandUpToBranchingPoint);
    }

    /// <summary>The methods under the node by their own payload, largest first, with the payload in readable units.</summary>
    public async Task<string[]> GetHotspots(ulong nodeId)
    {
      var profile = await myProfile;
      var tree = await profile.GetCallTree(nodeId);
      if (tree == null)
        return Array.Empty<string>();
      var units = tree.PayloadUnits;
      return tree.AggregateOwnPayloadByFqn()
        .OrderByDescending(pair => pair.Value)
        .Select(pair => $"{pair.Key}: {pair.Value.ToAiReadable(units)} {units.ToAiReadable()}")
        .ToArray();
    }

    public async Task<string> GetSourceCode(ulong nodeId)
    {
      var profile = await myProfile;
      return new SourceCodeTools(profile, myFqnNavigator, myThreading, myReporter).GetSourceCode(nodeId);
    }

    /// <summary>The source of the method, found at its first node in the whole call tree.</summary>
    public async Task<string> GetSourceCodeByFqn(string fqn)
    {
      var profile = await myProfile;
      var node = Find(await profile.GetCallTree(null), fqn);
      if (node == null)
        return $"The method {fqn} is not in the call tree.";
      return new SourceCodeTools(profile, myFqnNavigator, myThreading, myReporter).GetSourceCode(node.Id);
    }

    /// <summary>The first methods of the call graph, sorted by the named measure of <see cref="GraphMethodData"/>, largest first.</summary>
    public async Task<string> GetGraphNodes(string sortBy, int count)
    {
      var graph = await GetGraph();
      var property = typeof(GraphMethodData).GetProperty(sortBy ?? "", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase)
                     ?? throw new ArgumentException($"No measure {sortBy} to sort the call graph by", nameof(sortBy));
      var nodes = graph.Nodes.Select(node => GraphMethodData.Create(graph, node))
        .OrderByDescending(data => property.GetValue(data))
        .Take(count);
      return JsonSerializer.Serialize(nodes, ourHumanReadable);
    }

    public async Task<string> GetCallers(string fqn)
    {
      var graph = await GetGraph();
      return JsonSerializer.Serialize(graph.Incoming(GraphNode(graph, fqn)).Select(node => GraphMethodData.Create(graph, node)), ourHumanReadable);
    }

    public async Task<string> GetCallees(string fqn)
    {
      var graph = await GetGraph();
      return JsonSerializer.Serialize(graph.Outgoing(GraphNode(graph, fqn)).Select(node => GraphMethodData.Create(graph, node)), ourHumanReadable);
    }

    public async Task<string> SetGraphNodeMark(string fqn, string mark)
    {
      var graph = await GetGraph();
      var node = GraphNode(graph, fqn);
      node.Mark = mark ?? string.Empty;
      return JsonSerializer.Serialize(GraphMethodData.Create(graph, node), ourHumanReadable);
    }

    /// <summary>Applies the filters to the snapshot (the SDK's own filter application) and answers with the call tree they leave.</summary>
    public async Task<string> SetFilter(DotTraceSdkFilterParams filters)
    {
      var profile = await myProfile;
      await SnapshotCommandService.ApplyFiltersAsync(profile, SnapshotArgsAdapter.ToSdk(filters), myLogger);
      myGraph = null;
      return await GetInitialCallTree();
    }

    private async Task<CallGraph> GetGraph()
    {
      if (myGraph != null)
        return myGraph;
      var profile = await myProfile;
      var builder = new CallGraphBuilder();
      builder.Append(await profile.GetCallTree(null), 0, RunningTimeNodePropertyMapper.Factory, RunningTimeEdgePropertyMapper.Factory);
      return myGraph = builder.Graph;
    }

    private static CallGraphNode GraphNode(CallGraph graph, string fqn) =>
      graph.Nodes.FirstOrDefault(node => node.Fqn.FullName == fqn) ?? throw new ArgumentException($"The method {fqn} is not in the call graph", nameof(fqn));

    [CanBeNull]
    private static ITreeNode Find([CanBeNull] ITreeNode node, string fqn)
    {
      if (node == null || node.Fqn.FullName == fqn)
        return node;
      return (node.Children ?? (IReadOnlyList<ITreeNode>)Array.Empty<ITreeNode>()).Select(child => Find(child, fqn)).FirstOrDefault(found => found != null);
    }
  }
}
