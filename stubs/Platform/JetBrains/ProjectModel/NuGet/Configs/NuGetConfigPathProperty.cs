// Stand-in for the vendor platform's NuGetConfigPathProperty: a folder that a NuGet.Config names, as
// written and as it resolves.
using JetBrains.Util;

namespace JetBrains.ProjectModel.NuGet.Configs
{
  public sealed class NuGetConfigPathProperty
  {
    public NuGetConfigPathProperty(string raw, VirtualFileSystemPath effective)
    {
      Raw = raw;
      Effective = effective;
    }

    public string Raw { get; }
    public VirtualFileSystemPath Effective { get; }
  }
}
