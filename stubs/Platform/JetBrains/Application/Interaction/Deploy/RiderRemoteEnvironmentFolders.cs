// Stand-in for the vendor platform's RiderRemoteEnvironmentFolders: the IDE's folders on a remote
// machine, relative to its deployment root.
using JetBrains.Util;

namespace JetBrains.Application.Interaction.Deploy
{
  public sealed class RiderRemoteEnvironmentFolders
  {
    public RiderRemoteEnvironmentFolders(RelativePath binDir, RelativePath logDir)
    {
      BinDir = binDir;
      LogDir = logDir;
    }

    public RelativePath BinDir { get; }
    public RelativePath LogDir { get; }
  }
}
