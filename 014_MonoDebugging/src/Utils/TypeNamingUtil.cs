using JetBrains.Annotations;

namespace Mono.Debugging.Utils
{
  public static class TypeNamingUtil
  {
    /// <summary>The type's full name as the runtime gives it: no assembly part, generic arguments left out (List`1[[...]] is List`1).</summary>
    [NotNull]
    public static string NormalizeTypeName([NotNull] string typeName)
    {
      var name = typeName.Trim();
      var assemblySeparator = name.IndexOf(", ", System.StringComparison.Ordinal);
      var argumentsStart = name.IndexOf('[');
      if (argumentsStart >= 0 && (assemblySeparator < 0 || argumentsStart < assemblySeparator))
        return name.Substring(0, argumentsStart);
      return assemblySeparator >= 0 ? name.Substring(0, assemblySeparator) : name;
    }
  }
}
