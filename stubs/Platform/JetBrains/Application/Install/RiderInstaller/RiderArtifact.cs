// Stand-in for the vendor build system's RiderArtifact: a file that the build makes for the
// product's installer stage.
using JetBrains.Build;
using JetBrains.Util.Storage;

namespace JetBrains.Application.Install.RiderInstaller
{
  [BuildArtifact]
  public sealed class RiderArtifact
  {
    public RiderArtifact(ImmutableFileItem file) => File = file;

    public ImmutableFileItem File { get; }

    public override string ToString() => File.ToString();
  }
}
