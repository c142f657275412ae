// Stand-in for the vendor platform's remote handler provider on the local side: no remote side runs here, so a
// file has no handle and the other process opens it by its path.
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Util;

namespace JetBrains.Common.Util.Shell.RemoteHandlerProvider
{
  [ShellComponent]
  public class LocalRemoteHandlerProvider : IRemoteHandlerProvider
  {
    public Task<InterProcessHandle> TryGetRemoteHandle(FileSystemPath path) => Task.FromResult(InterProcessHandle.Invalid);
  }
}
