// Stand-in for the vendor platform's ShellCaches: the folder of the shell's caches, below the
// user's local application data.
using JetBrains.Application.Environment;
using JetBrains.Util;

namespace JetBrains.Application.PersistentMap
{
  [ShellComponent]
  public class ShellCaches
  {
    public ShellCaches(HostInfo hostInfo)
    {
      Location = FileSystemPath.Parse(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData))
        .Combine(hostInfo.Details.CompanyName).Combine(hostInfo.Details.HostFolderName).Combine("Caches");
    }

    public FileSystemPath Location { get; }

    public ShellCachesDb Db => myDb ??= new ShellCachesDb(Location);
    private ShellCachesDb myDb;
  }
}
