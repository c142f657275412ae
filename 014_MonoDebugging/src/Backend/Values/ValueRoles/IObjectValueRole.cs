using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  /// <summary>A value that is an object (or a boxed struct) with fields, properties and methods.</summary>
  public interface IObjectValueRole : IValueRole
  {
    /// <summary>The same object seen as an instance of its base type; null at System.Object.</summary>
    [CanBeNull] IObjectValueRole Base { get; }

    /// <summary>An id of the object in the debuggee that stays the same while the object lives.</summary>
    long UniqueId { get; }

    [NotNull] IEnumerable<IFieldValueReference> GetInstanceFieldReferences();

    [NotNull] IEnumerable<IPropertyValueReference> GetInstancePropertyReferences();
  }

  public interface IObjectValueRole<TValue> : IObjectValueRole, IValueRole<TValue>
  {
    [CanBeNull] new IObjectValueRole<TValue> Base { get; }

    /// <summary>The field of this type or a base type with the name; null when there is none.</summary>
    [CanBeNull] IValueReference<TValue> GetInstanceFieldReference([NotNull] string name, bool searchInBaseTypes = true);

    /// <summary>The property with the name; null when there is none, or an error when asked to throw.</summary>
    [CanBeNull] IValueReference<TValue> GetInstancePropertyReference([NotNull] string name, bool throwIfAbsent = false);

    TValue CallInstanceMethod([NotNull] IValueFetchOptions options, [NotNull] IMetadataMethodLite method, params TValue[] arguments);
  }
}
