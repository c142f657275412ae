// Stand-in for the profiling engine's IDataContainer: a snapshot container's holder of one kind of
// its data.
namespace JetBrains.DotTrace.DataStructures
{
  public interface IDataContainer<out T>
  {
    T Data { get; }
  }
}
