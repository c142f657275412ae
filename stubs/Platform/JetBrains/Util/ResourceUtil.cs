// Stand-in for the vendor platform's ResourceUtil: reads a text resource that the calling assembly
// embeds, by the end of its name.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace JetBrains.Util
{
  public static class ResourceUtil
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string ReadResourceText(string name)
    {
      var assembly = Assembly.GetCallingAssembly();
      var resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n == name || n.EndsWith("." + name, StringComparison.Ordinal))
        ?? throw new ArgumentException($"{assembly.GetName().Name} has no resource {name}");
      using var reader = new StreamReader(assembly.GetManifestResourceStream(resource)!);
      return reader.ReadToEnd();
    }
  }
}
