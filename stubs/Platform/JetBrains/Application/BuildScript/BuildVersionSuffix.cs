// Stand-in for the vendor build system's BuildVersionSuffix: the suffix of the build's version (a
// pre-release label), empty for a release.

namespace JetBrains.Application.BuildScript
{
  public sealed class BuildVersionSuffix
  {
    public BuildVersionSuffix(string suffix) => Suffix = suffix ?? "";

    public string Suffix { get; }

    public override string ToString() => Suffix;
  }
}
