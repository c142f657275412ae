// Stand-in for the profiling engine's IRemotableReference: a value that a pipeline built in this
// process or in the engine's remote one reads.
namespace JetBrains.Common.Util.Remoting
{
  public interface IRemotableReference<out T>
  {
    T Value { get; }
  }
}
