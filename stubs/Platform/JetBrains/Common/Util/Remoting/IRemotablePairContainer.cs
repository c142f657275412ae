// Stand-in for the profiling engine's IRemotablePairContainer: a snapshot container's holder of a
// remotable pair.
namespace JetBrains.Common.Util.Remoting
{
  public interface IRemotablePairContainer<out T>
  {
    IRemotablePair<T> Data { get; }
  }
}
