using System;
using System.Reflection;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Metadata
{
  public static class MetadataMethodEx
  {
    /// <summary>Whether the method is of the kinds the reflection binding flags ask for (static or instance, public or not).</summary>
    public static bool MatchesFlags([NotNull] this IMetadataMethod method, BindingFlags flags)
    {
      var staticMatches = method.IsStatic ? (flags & BindingFlags.Static) != 0 : (flags & BindingFlags.Instance) != 0;
      var accessMatches = method.IsPublic ? (flags & BindingFlags.Public) != 0 : (flags & BindingFlags.NonPublic) != 0;
      return staticMatches && accessMatches;
    }

    public static bool MatchesName([NotNull] this IMetadataMethod method, [NotNull] string name, bool caseSensitive) =>
      string.Equals(method.Name, name, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
  }
}
