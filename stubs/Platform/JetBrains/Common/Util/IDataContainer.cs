// Stand-in for the profiling engine's IDataContainer: a snapshot container's holder of one kind of
// its data (in the vendor's common utilities, where all its users import it from).
namespace JetBrains.Common.Util
{
  public interface IDataContainer<out T>
  {
    T Data { get; }
  }
}
