// Stand-in for the vendor platform's IRemoteHandlerProvider: the handle of a file that another process of the
// profilers (on a remote side) may open through its owner.
using System.Threading.Tasks;
using JetBrains.Util;

namespace JetBrains.Common.Util.Shell.RemoteHandlerProvider
{
  public interface IRemoteHandlerProvider
  {
    Task<InterProcessHandle> TryGetRemoteHandle(FileSystemPath path);
  }
}
