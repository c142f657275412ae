using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.MetadataLite.API;

namespace TypeSystem
{
  public static class TypeUniverseEx
  {
    /// <summary>The type of the assembly-qualified name as the frame's app domain has it; null when it has none.</summary>
    [CanBeNull]
    public static IMetadataTypeLite GetTypeByAssemblyQualifiedName([NotNull] this ITypeUniverse typeUniverse, [NotNull] IStackFrame frame, [NotNull] string name) =>
      TypeNamesUtil.ParseTypeName(name) is { } parsed ? typeUniverse.GetTypeByAssemblyQualifiedName(frame, parsed) : null;
  }
}
