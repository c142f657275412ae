// Stand-in for the vendor platform's group of the shared runtimes of one name (the folder
// `shared/<name>` of a .NET installation) with their versions.
using System.Collections.Generic;
using System.Linq;
using NuGet.Versioning;

namespace JetBrains.Application.platforms
{
  public sealed class DotNetCoreRuntimeGroup
  {
    public DotNetCoreRuntimeGroup(string name, IReadOnlyList<DotNetCoreRuntime> runtimes)
    {
      Name = name;
      Runtimes = runtimes;
    }

    public string Name { get; }
    public IReadOnlyList<DotNetCoreRuntime> Runtimes { get; }
    public IEnumerable<NuGetVersion> Versions => Runtimes.Select(r => r.Version);

    public override string ToString() => Name + " " + string.Join(";", Versions);
  }
}
