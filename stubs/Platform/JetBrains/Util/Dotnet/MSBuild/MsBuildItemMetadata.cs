// Stand-in for the vendor platform's MSBuild item metadata: the child elements of a project file's
// item, by name.
using System.Collections.Generic;

namespace JetBrains.Util.Dotnet.MSBuild
{
  public sealed class MsBuildItemMetadata
  {
    public MsBuildItemMetadata(IReadOnlyDictionary<string, string> values) { Values = values; }

    public IReadOnlyDictionary<string, string> Values { get; }
  }
}
