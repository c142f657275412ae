// Stand-in for the profiling engine's channel to its remote process: here there is none, so a
// pipeline is always built in this process.
namespace JetBrains.Common.Util.Remoting
{
  public sealed class RemoteComm
  {
  }
}
