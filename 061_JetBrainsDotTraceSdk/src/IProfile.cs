/*
 * The contract for a profile returned by DotTrace.OpenProfile: its file path, filters, optional
 * time info, a settable time range, call-tree access and timeline queries. Tasks marked
 * ItemCanBeNull may complete with null.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Common.Util.RemotableTree;
using JetBrains.Util;

namespace JetBrains.DotTrace.Sdk
{
    public interface IProfile
    {
        FileSystemPath FilePath { get; }
        IProfileFilters Filter { get; }
        [CanBeNull] IProfileTimeInfo TimeInfo { get; }
        void SetTimeRange(long? startNs, long? endNs);
        /// <summary>
        /// A null updateOptions is allowed by default.
        /// </summary>
        [ItemCanBeNull] Task<ITreeNode> GetCallTree(ulong? nodeId, UpdateRequestOptions updateOptions = null);
        ITreeNode GetNode(ulong nodeId);
        [ItemCanBeNull] Task<ITimelineOverview> GetTimelineOverview(int bucketCount = 50);
        [ItemCanBeNull] Task<ITimelineEvents> GetTimelineEvents(TimelineEventQuery query = null);
    }
}
