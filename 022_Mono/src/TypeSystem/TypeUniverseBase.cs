/*
 * Gives a runtime's type universe a set of well-known types that is built on first use from the
 * subclass's value services and invocator. Type lookup by name, reification and class
 * initialization are left to the subclass.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using TypeSystem.KnownTypes;

namespace TypeSystem
{
  /// <summary>The type universe of a runtime whose values are of the given type, with the well-known types and value services over it.</summary>
  public abstract class TypeUniverseBase<TValue> : ITypeUniverse where TValue : class
  {
    [NotNull] public abstract IValueServicesFacade<TValue> ValueServices { get; }

    /// <summary>
    /// The first access builds the set and caches it in myKnownTypes. ValueServices and Invocator
    /// are read only at that moment, so both must already be usable when KnownTypes is first
    /// touched.
    /// </summary>
    [NotNull]
    public KnownTypes<TValue> KnownTypes => myKnownTypes ??= new KnownTypes<TValue>(this, ValueServices.RoleFactory, ValueServices.ValueFactory, Invocator);

    private KnownTypes<TValue> myKnownTypes;

    /// <summary>
    /// Passed to the known types together with the role and value factories when the set is built.
    /// </summary>
    [NotNull] protected abstract Mono.Debugging.MetadataLite.Services.IMetadataLiteInvocator<TValue> Invocator { get; }

    public abstract IMetadataTypeLite GetTypeByAssemblyQualifiedName(ulong appDomainId, IMetadataType parsedTypeName);

    public abstract IMetadataTypeLite GetTypeByAssemblyQualifiedName(IStackFrame frame, IMetadataType parsedTypeName);

    public abstract IMetadataTypeLite GetTypeByFullName(IStackFrame frame, string fullName);

    public abstract IReifiedType GetReifiedType(ulong appDomain, IMetadataTypeLite metadataType);

    public abstract void RunClassInitializer(IReifiedType reifiedType, IStackFrame frame, IValueFetchOptions options);
  }
}
