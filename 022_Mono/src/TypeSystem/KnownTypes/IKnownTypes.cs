/*
 * Provides, for one value type, a type universe, value role and value factories and an invocator,
 * plus per-app-domain known types through ForDomain; all of these are annotated not null.
 */
using JetBrains.Annotations;
using MetadataLite.Services;
using Mono.Debugging.Backend.Values.ValueRoles;

namespace TypeSystem.KnownTypes
{
  public interface IKnownTypes<TValue> where TValue : class
  {
    [NotNull]
    ITypeUniverse TypeUniverse { get; }

    [NotNull]
    IValueRoleFactory<TValue> RoleFactory { get; }

    [NotNull]
    IValueFactory<TValue> ValueFactory { get; }

    [NotNull]
    IMetadataLiteInvocator<TValue> Invocator { get; }

    [NotNull]
    IDomainKnownTypes<TValue> ForDomain(ulong appDomainId);
  }
}
