using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.DotTrace.Sdk;
using JetBrains.DotTrace.Sdk.SnapshotProcessing;
using JetBrains.DotTrace.Sdk.SnapshotScope;
using JetBrains.Util.Logging;
using Newtonsoft.Json.Linq;
using Xunit;

public class SdkCommandTests
{
  private static readonly SnapshotFilterParams ourNoFilters = new SnapshotFilterParams(null, null, null, null, null, null, null, null, null, null, null, null, null, null);
  private static readonly SnapshotCommandService ourService = new SnapshotCommandService();

  private static ITreeNode Node(ulong id, string type, string method, long totalMs, long ownMs, double share, params ITreeNode[] children) =>
    new TreeNode(id, id, new MethodFqn(type == null ? "" : "App", type ?? "", method, "App"), totalMs * 1_000_000, ownMs * 1_000_000,
      PayloadUnits.Nanoseconds, children, share, false, false, false, children.Length > 0);

  // The call-tree command prints the legend of the methods and their stacks with own and total
  // time, leaving out the nodes below the own-time threshold.
  [Fact]
  public async Task CallTreeCommandListsTheStacksAboveTheThreshold()
  {
    var tree = Node(1, null, "Thread #1", 2000, 0, 1.0,
      Node(2, "Program", "Main", 2000, 200, 1.0,
        Node(3, "Worker", "Compute", 1700, 1700, 0.85),
        Node(4, "Worker", "Log", 100, 10, 0.05)));
    var output = await ourService.RunTreeAsync(new FakeProfile(tree), new SnapshotTreeArgs(null, 10, null, null, "none", "text", ourNoFilters), Logger.GetLogger("test"));
    var lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
    Assert.Contains("1: [USR] [2] App.Program.Main", lines);
    Assert.Contains("2: [USR] [3] App.Worker.Compute", lines);
    Assert.Contains("0;1;2 (1700.0 ms; 1700.0 ms; 85%)", lines);
    Assert.DoesNotContain("Log", output);
  }

  // Time strings: units ns, ms and s, a time span, a plain number as milliseconds, and nothing
  // for what is not a time.
  [Fact]
  public void TimeStringsAreReadAsNanoseconds()
  {
    Assert.Equal(500, TimeParser.ParseToNanoseconds("500ns"));
    Assert.Equal(1_500_000, TimeParser.ParseToNanoseconds("1.5ms"));
    Assert.Equal(2_000_000_000, TimeParser.ParseToNanoseconds(" 2s "));
    Assert.Equal(90_500_000_000, TimeParser.ParseToNanoseconds("00:01:30.5"));
    Assert.Equal(250_000_000, TimeParser.ParseToNanoseconds("250"));
    Assert.Null(TimeParser.ParseToNanoseconds("abcms"));
    Assert.Null(TimeParser.ParseToNanoseconds(" "));
  }

  // An event that is set and then reset at once stays unset: a wait after the reset does not end.
  [Fact]
  public async Task ResetRightAfterSetLeavesTheEventUnset()
  {
    var signal = new AsyncManualResetEvent();
    signal.Set();
    signal.Reset();
    await Task.Delay(200);
    Assert.False(signal.WaitAsync().IsCompleted);
  }

  // The timeline command needs a timeline snapshot; on one it keeps only the interval types asked
  // for, by their aliases too, and applies the time range asked for.
  [Fact]
  public async Task TimelineCommandFiltersIntervalsByAliasAndRange()
  {
    var tree = Node(1, null, "Thread #1", 10, 10, 1.0);
    var plain = await ourService.RunTimelineAsync(new FakeProfile(tree), new SnapshotTimelineArgs(null, new[] { "gc" }, null, null, "json", ourNoFilters), Logger.GetLogger("test"));
    Assert.Equal("Timeline command is only available for timeline snapshots.", plain);

    var overview = new Overview(new Heatmap("BlockingGC", 30_000_000), new Heatmap("UiFreeze", 5_000_000), new Heatmap("FileIO", 1_000_000));
    var profile = new FakeProfile(tree, overview, 4_000_000_000);
    var json = JObject.Parse(await ourService.RunTimelineAsync(profile, new SnapshotTimelineArgs(10, new[] { "gc", "freeze" }, "1s", "3000", "json", ourNoFilters), Logger.GetLogger("test")));
    Assert.Equal(new[] { "BlockingGC", "UiFreeze" }, json["intervalHeatmaps"]!.Select(h => (string)h["type"]).ToArray());
    Assert.Equal((1_000_000_000L, 3_000_000_000L), profile.SelectedRangeNs);
  }

  private sealed class Heatmap : IIntervalHeatmap
  {
    public Heatmap(string type, long totalNs) { IntervalType = type; TotalDurationNs = totalNs; }
    public string IntervalType { get; }
    public long TotalDurationNs { get; }
    public int Count => 1;
    public IReadOnlyList<long> BucketActivityNs => new[] { TotalDurationNs };
  }

  private sealed class Overview : ITimelineOverview
  {
    public Overview(params IIntervalHeatmap[] heatmaps) { IntervalHeatmaps = heatmaps; }
    public long TotalDurationNs => 4_000_000_000;
    public int BucketCount => 1;
    public long BucketDurationNs => TotalDurationNs;
    public IReadOnlyList<ITimelineBucket> Buckets => new ITimelineBucket[0];
    public IReadOnlyList<INotableEvent> NotableEvents => new INotableEvent[0];
    public IReadOnlyList<IThreadSummary> Threads => new IThreadSummary[0];
    public IReadOnlyList<IIntervalHeatmap> IntervalHeatmaps { get; }
    public IReadOnlyList<IEventSummary> EventSummaries => null;
  }
}
