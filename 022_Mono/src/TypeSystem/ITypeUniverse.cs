/*
 * Looks up metadata types by a parsed assembly-qualified name, either in an app domain given by id
 * or through a stack frame, and these lookups may return null. It also binds a metadata type to an
 * app domain as a reified type and runs a type's class initializer.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using MetadataLite.API;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;

namespace TypeSystem
{
  public interface ITypeUniverse
  {
    [CanBeNull]
    IMetadataTypeLite GetTypeByAssemblyQualifiedName(
      ulong appDomainId,
      [NotNull] IMetadataType parsedTypeName);

    [CanBeNull]
    IMetadataTypeLite GetTypeByAssemblyQualifiedName(
      [NotNull] IStackFrame frame,
      [NotNull] IMetadataType parsedTypeName);

    /// <summary>
    /// Using this member produces an obsolete warning at compile time.
    /// </summary>
    [CanBeNull]
    [System.Obsolete("Deprecated API. Used only from the old evaluator and can be removed once we refactored the it")]
    IMetadataTypeLite GetTypeByFullName(
      IStackFrame frame, string fullName);

    IReifiedType GetReifiedType(ulong appDomain, IMetadataTypeLite metadataType);

    void RunClassInitializer(IReifiedType reifiedType, IStackFrame frame, IValueFetchOptions options);
  }
}
