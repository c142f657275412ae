// Stand-in for the vendor platform's AssemblyNameInfoFactory: an assembly identity from its parts.
using System;

namespace JetBrains.Metadata.Utils
{
  public static class AssemblyNameInfoFactory
  {
    public static AssemblyNameInfo Create(string name, Version version, byte[] publicKeyToken) => new AssemblyNameInfo(name, version, null, publicKeyToken);
  }
}
