// Stand-in for the vendor build system's SubplatrformPrefixAndKind: the subplatforms under a folder
// (prefix) and how a profile builds them.
using JetBrains.Util;

namespace JetBrains.Application.BuildScript.Solution.Profiles
{
  public sealed class SubplatrformPrefixAndKind
  {
    public SubplatrformPrefixAndKind(RelativePath prefix, SubplatformCompileKind kind)
    {
      Prefix = prefix;
      Kind = kind;
    }

    public RelativePath Prefix { get; }
    public SubplatformCompileKind Kind { get; }

    public override string ToString() => Prefix.FullPath + "=" + Kind;
  }
}
