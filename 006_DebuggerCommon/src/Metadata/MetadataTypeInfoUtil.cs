using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Debugger.Common.Metadata
{
  public static class MetadataTypeInfoUtil
  {
    private const string CompilerGeneratedAttribute = "System.Runtime.CompilerServices.CompilerGeneratedAttribute";

    /// <summary>Whether the type, or a type it is nested in, is marked as made by the compiler.</summary>
    public static bool IsHereditaryCompilerGenerated([CanBeNull] this IMetadataTypeInfo type)
    {
      for (var current = type; current != null; current = current.DeclaringType)
        if (current.HasCustomAttribute(CompilerGeneratedAttribute))
          return true;
      return false;
    }
  }
}
