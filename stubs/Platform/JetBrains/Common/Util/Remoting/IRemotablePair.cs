// Stand-in for the profiling engine's IRemotablePair: a value that exists on both sides of the
// engine's remoting, each side reading its own.
namespace JetBrains.Common.Util.Remoting
{
  public interface IRemotablePair<out T>
  {
    T Value { get; }
  }
}
