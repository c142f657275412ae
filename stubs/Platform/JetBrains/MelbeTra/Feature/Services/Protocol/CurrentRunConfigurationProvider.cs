// Stand-in for the vendor platform's CurrentRunConfigurationProvider: what the IDE's selected run
// configuration runs (its project, target framework and runtime identifier).
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Protocol
{
  public abstract class CurrentRunConfigurationProvider
  {
    public abstract VirtualFileSystemPath GetProjectPath();
    public abstract string GetTargetFramework();
    public abstract string GetRuntimeIdentifier();
  }
}
