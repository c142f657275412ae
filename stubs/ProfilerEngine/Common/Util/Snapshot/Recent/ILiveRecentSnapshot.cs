// Stand-in for the profilers' common recent-snapshot API (ILiveRecentSnapshot): a recent snapshot
// whose properties follow its stored entry while it lives.
namespace JetBrains.Common.Util.Snapshot.Recent
{
  public interface ILiveRecentSnapshot : IRecentSnapshot
  {
  }
}
