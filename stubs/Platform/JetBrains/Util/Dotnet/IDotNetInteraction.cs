// Stand-in for the vendor platform's IDotNetInteraction: reads the version resource and the
// assembly name of a file of an interaction context.
using System.Reflection;

namespace JetBrains.Util.Dotnet
{
  public interface IDotNetInteraction
  {
    IFileVersionInfo GetFileVersionInfo(VirtualFileSystemPath path);
    AssemblyName GetAssemblyName(VirtualFileSystemPath path);
  }
}
