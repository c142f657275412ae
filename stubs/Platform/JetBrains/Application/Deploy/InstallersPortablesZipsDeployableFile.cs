// Stand-in for the vendor build system's InstallersPortablesZipsDeployableFile: a file that the build deploys among the installers, portables and zips.
using JetBrains.Build;
using JetBrains.Util.Storage;

namespace JetBrains.Application.Deploy
{
  [BuildArtifact]
  public sealed class InstallersPortablesZipsDeployableFile
  {
    public InstallersPortablesZipsDeployableFile(ImmutableFileItem file) => File = file;

    public ImmutableFileItem File { get; }

    public override string ToString() => File.ToString();
  }
}
