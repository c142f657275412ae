// Stand-in for the vendor platform's AssemblyNameUtil: an assembly file's identity, read from its
// metadata.
using System;
using JetBrains.Application.Infra;
using JetBrains.Util;

namespace JetBrains.Metadata.Utils
{
  public static class AssemblyNameUtil
  {
    /// <summary>The assembly's identity; null when the file is missing or is no assembly.</summary>
    public static AssemblyNameInfo GetAssemblyNameInfo(VirtualFileSystemPath path, IAssemblyInfoDatabase assemblyInfoDatabase)
    {
      try
      {
        var name = System.Reflection.AssemblyName.GetAssemblyName(path.FileAccessPath);
        return new AssemblyNameInfo(name.Name, name.Version, name.CultureName, name.GetPublicKeyToken());
      }
      catch (Exception e) when (e is System.IO.IOException or BadImageFormatException or UnauthorizedAccessException)
      {
        return null;
      }
    }
  }
}
