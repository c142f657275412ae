// A snapshot as the SDK's commands see it, made in memory: a call tree, and timeline data when
// it has a time range. It stands where the profiling engine's snapshot would.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Common.Util.RemotableTree;
using JetBrains.DotTrace.Sdk;
using JetBrains.DotTrace.Sdk.SnapshotScope.Filters;
using JetBrains.Util;

/// <summary>
/// Serves as its own filter set and, when it has an overview, as its own time info, so one object
/// answers all three interfaces.
/// </summary>
internal sealed class FakeProfile : IProfile, IProfileFilters, IProfileTimeInfo
{
  public FakeProfile(ITreeNode tree, ITimelineOverview overview = null, long totalDurationNs = 0)
  {
    Tree = tree;
    Overview = overview;
    TotalDurationNs = totalDurationNs;
  }

  public ITreeNode Tree { get; }
  public ITimelineOverview Overview { get; }
  public (long, long)? SelectedRangeNs { get; private set; }

  public FileSystemPath FilePath => FileSystemPath.Parse("/tmp/app.dtt");
  public IProfileFilters Filter => this;
  /// <summary>
  /// Without an overview there is no time info, so a profile built from a tree alone looks like a
  /// snapshot without a timeline.
  /// </summary>
  public IProfileTimeInfo TimeInfo => Overview == null ? null : this;
  /// <summary>
  /// Open bounds fall back to the whole profile: with TotalDurationNs 5000, SetTimeRange(null,
  /// 2000) stores (0, 2000) and SetTimeRange(1000, null) stores (1000, 5000).
  /// </summary>
  public void SetTimeRange(long? startNs, long? endNs) => SelectedRangeNs = (startNs ?? 0, endNs ?? TotalDurationNs);
  /// <summary>
  /// The node id is ignored: every call tree or node request returns the whole tree given to the
  /// constructor.
  /// </summary>
  public Task<ITreeNode> GetCallTree(ulong? nodeId, UpdateRequestOptions updateOptions = null) => Task.FromResult(Tree);
  public ITreeNode GetNode(ulong nodeId) => Tree;
  public Task<ITimelineOverview> GetTimelineOverview(int bucketCount = 50) => Task.FromResult(Overview);
  public Task<ITimelineEvents> GetTimelineEvents(TimelineEventQuery query = null) => Task.FromResult<ITimelineEvents>(null);

  /// <summary>
  /// Only the event and file I/O direction groups are real objects; every other filter is null.
  /// </summary>
  public IByEventFilterRadioGroup ByEvent { get; } = new ByEventFiltersRadioGroup();
  public IByThreadStateRadioGroup ByThreadState => null;
  public IEnumFilter BySubsystem => null;
  public IEnumFilter ByThread => null;
  public IEnumFilter ByFileIoFileName => null;
  public IEnumFilter ByGcType => null;
  public IEnumFilter ByGcGen => null;
  public IEnumFilter ByGcHeap => null;
  public IEnumFilter ByAllocatedType => null;
  public IEnumFilter ByActivatingThread => null;
  public IEnumFilter ByCpuCore => null;
  public IByFileIoDirectionRadioGroup ByFileIoDirection { get; } = new ByFileIoDirectionRadioGroup();

  public long TotalDurationNs { get; }
  /// <summary>
  /// Ten million ticks per second, so one tick is 100 ns.
  /// </summary>
  public ulong TicksPerSecond => 10_000_000;
}
