// Stand-in for the vendor build system's ProfileNameArtifact: the name of the build profile that
// the build runs with (which set of subplatforms it builds from the sources).

namespace JetBrains.Application.BuildScript.Solution
{
  public sealed class ProfileNameArtifact
  {
    public ProfileNameArtifact(string profileName) => ProfileName = profileName;

    public string ProfileName { get; }

    public override string ToString() => ProfileName;
  }
}
