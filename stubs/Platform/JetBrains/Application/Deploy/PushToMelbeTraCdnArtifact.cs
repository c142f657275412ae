// Stand-in for the vendor build system's PushToMelbeTraCdnArtifact: a file that the build pushes to
// the company's download server, kept there for good where it is permanent.
using JetBrains.Build;
using JetBrains.Util.Storage;

namespace JetBrains.Application.Deploy
{
  [BuildArtifact]
  public sealed class PushToMelbeTraCdnArtifact
  {
    private PushToMelbeTraCdnArtifact(ImmutableFileItem file, bool isPermanent)
    {
      File = file;
      IsPermanent = isPermanent;
    }

    public ImmutableFileItem File { get; }
    public bool IsPermanent { get; }

    /// <summary>The file (named by the scheme already) to keep on the server for good.</summary>
    public static PushToMelbeTraCdnArtifact CreatePermanentFile(DeployedFilesNamingScheme naming, ImmutableFileItem file) => new(file, true);

    public override string ToString() => File.ToString();
  }
}
