// Stand-in for the vendor build system's PushToNugetGalleryArtifact: a file of packages that the build pushes to the package gallery.
using JetBrains.Build;
using JetBrains.Util.Storage;

namespace JetBrains.Application.Deploy
{
  [BuildArtifact]
  public sealed class PushToNugetGalleryArtifact
  {
    public PushToNugetGalleryArtifact(ImmutableFileItem file) => File = file;

    public ImmutableFileItem File { get; }

    public override string ToString() => File.ToString();
  }
}
