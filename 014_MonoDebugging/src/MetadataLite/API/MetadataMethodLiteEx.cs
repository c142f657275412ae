using JetBrains.Annotations;
using Mono.Debugging.Evaluation;

namespace Mono.Debugging.MetadataLite.API
{
  public static class MetadataMethodLiteEx
  {
    /// <summary>Whether the compiler made the method (a lambda's body, a local function, an accessor of a closure), as its name tells.</summary>
    public static bool IsGeneratedMethod([NotNull] this IMetadataMethodLite method) =>
      DotNetCompilerNamingUtil.IsCompilerGeneratedMemberName(method.Name);
  }
}
