// Stand-in for the vendor platform's DirectoryAcl: the access rules of a folder (Windows' file system
// security, which the runtime reads and writes on Windows only).
using System.IO;
using System.Runtime.Versioning;
using System.Security.AccessControl;

namespace JetBrains.Util.IO
{
  [SupportedOSPlatform("windows")]
  public static class DirectoryAcl
  {
    public static DirectorySecurity GetAccessControl(FileSystemPath path) => new DirectoryInfo(path.FullPath).GetAccessControl();

    public static void SetAccessControl(FileSystemPath path, DirectorySecurity security) => new DirectoryInfo(path.FullPath).SetAccessControl(security);
  }
}
