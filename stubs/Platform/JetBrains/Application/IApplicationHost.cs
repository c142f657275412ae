// Stand-in for the vendor platform's IApplicationHost: the program that hosts the shell, and its
// folders on this machine.
using JetBrains.Application.BuildScript;
using JetBrains.Application.Environment;
using JetBrains.Util;

namespace JetBrains.Application
{
  public interface IApplicationHost
  {
    /// <summary>The host's folder of the given lifetime; of this host where no details are given.</summary>
    FileSystemPath GetHostFolder(HostFolderLifetime lifetime, ApplicationHostDetails details);
  }
}
