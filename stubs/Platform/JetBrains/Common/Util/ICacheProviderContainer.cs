// Stand-in for the profiling engine's ICacheProviderContainer: a snapshot container's cached holder
// of one kind of its data (the timeline's call-tree component only keeps it).
namespace JetBrains.Common.Util
{
  public interface ICacheProviderContainer<out T>
  {
  }
}
