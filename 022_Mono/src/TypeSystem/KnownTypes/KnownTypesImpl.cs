/*
 * Keeps one DomainKnownTypes per app domain id, created on first request and shared after that,
 * along with the type universe, factories and invocator they all use.
 */
using System.Collections.Concurrent;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.MetadataLite.Services;

namespace TypeSystem.KnownTypes
{
  /// <summary>The well-known types of a session's runtime, one set per app domain, each made concrete on first use.</summary>
  public class KnownTypes<TValue> : IKnownTypes<TValue> where TValue : class
  {
    private readonly ConcurrentDictionary<ulong, DomainKnownTypes<TValue>> myDomains = new();

    public KnownTypes([NotNull] ITypeUniverse typeUniverse, [NotNull] IValueRoleFactory<TValue> roleFactory,
      [NotNull] IValueFactory<TValue> valueFactory, [NotNull] IMetadataLiteInvocator<TValue> invocator)
    {
      TypeUniverse = typeUniverse;
      RoleFactory = roleFactory;
      ValueFactory = valueFactory;
      Invocator = invocator;
    }

    public ITypeUniverse TypeUniverse { get; }
    public IValueRoleFactory<TValue> RoleFactory { get; }
    public IValueFactory<TValue> ValueFactory { get; }
    public IMetadataLiteInvocator<TValue> Invocator { get; }

    /// <summary>
    /// Under a race GetOrAdd may run the factory twice but returns one stored instance; the
    /// constructor only sets up lazy lookups, so an extra instance has queried nothing.
    /// </summary>
    public DomainKnownTypes<TValue> ForDomain(ulong appDomainId) => myDomains.GetOrAdd(appDomainId, id => new DomainKnownTypes<TValue>(this, id));

    IDomainKnownTypes<TValue> IKnownTypes<TValue>.ForDomain(ulong appDomainId) => ForDomain(appDomainId);
  }
}
