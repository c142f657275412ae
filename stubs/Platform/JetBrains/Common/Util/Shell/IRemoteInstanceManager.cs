// Stand-in for the vendor platform's IRemoteInstanceManager: the other running instances of the
// profilers' viewers. Those viewer programs are not here; no instance is known.
namespace JetBrains.Common.Util.Shell
{
  public interface IRemoteInstanceManager
  {
  }
}
