// Stand-in for the vendor platform's DataAccess: the data that the vendor's products share on this
// machine (a folder below the user's local application data).
using JetBrains.Util;

namespace JetBrains.Application.JetBrainsShared
{
  [ShellComponent]
  public class DataAccess
  {
    public FileSystemPath SharedDataFolder =>
      FileSystemPath.Parse(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)).Combine("Shared");
  }
}
