/*
 * Groups one session's value services under the runtime's value type. The class constraint on
 * TValue is carried by the renderers and extensions that take this facade.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.Render;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.MetadataLite.Services;
using TypeSystem;
using TypeSystem.KnownTypes;

namespace Mono.Debugging.Backend.Values
{
  /// <summary>The services that read, create and show the values of one session's runtime.</summary>
  public interface IValueServicesFacade<TValue> where TValue : class
  {
    [NotNull] IValueRoleFactory<TValue> RoleFactory { get; }

    [NotNull] IValueFactory<TValue> ValueFactory { get; }

    [NotNull] IValueMetadataProvider<TValue> ValueMetadataProvider { get; }

    [NotNull] IValueRenderers<TValue> ValueRenderers { get; }

    [NotNull] ITypeUniverse TypeUniverse { get; }

    [NotNull] IKnownTypes<TValue> KnownTypes { get; }
  }
}
