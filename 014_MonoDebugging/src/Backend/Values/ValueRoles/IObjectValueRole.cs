using System;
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
    /// <summary>The runtime type of the object.</summary>
    [NotNull] IMetadataTypeLite Type { get; }

    /// <summary>The same object seen as an instance of its base type; null at System.Object.</summary>
    [CanBeNull] IObjectValueRole Base { get; }

    /// <summary>An id of the object in the debuggee that stays the same while the object lives; -1 when it cannot be read.</summary>
    long UniqueId { get; }

    /// <summary>The instance fields this type declares.</summary>
    [NotNull] IEnumerable<IFieldValueReference> GetInstanceFieldReferences();

    /// <summary>The instance properties this type declares.</summary>
    [NotNull] IEnumerable<IPropertyValueReference> GetInstancePropertyReferences();

    /// <summary>
    /// The instance field with the name, of this type or, when asked, of a base type; null when
    /// there is none, or an error when asked to throw (which also looks in the base types).
    /// </summary>
    [CanBeNull] IFieldValueReference GetInstanceFieldReference([NotNull] string name, bool searchInBaseTypes = false, bool throwIfAbsent = false);

    /// <summary>The instance property with the name, looked up as <see cref="GetInstanceFieldReference"/> looks up a field.</summary>
    [CanBeNull] IPropertyValueReference GetInstancePropertyReference([NotNull] string name, bool searchInBaseTypes = false, bool throwIfAbsent = false);

    /// <summary>The result of calling the instance method the selector picks, with no arguments; null when there is none.</summary>
    [CanBeNull] IValueReference GetInstanceMethodInvocationReference([NotNull] Func<IMetadataMethodLite, bool> selector);
  }

  public interface IObjectValueRole<TValue> : IObjectValueRole, IValueRole<TValue>
  {
    [CanBeNull] new IObjectValueRole<TValue> Base { get; }

    [NotNull] new IEnumerable<IFieldValueReference<TValue>> GetInstanceFieldReferences();

    [NotNull] IEnumerable<IFieldValueReference<TValue>> GetInstanceFieldReferences([NotNull] Func<IMetadataFieldLite, bool> filter);

    [NotNull] new IEnumerable<IPropertyValueReference<TValue>> GetInstancePropertyReferences();

    [NotNull] IEnumerable<IPropertyValueReference<TValue>> GetInstancePropertyReferences([NotNull] Func<IMetadataPropertyLite, bool> filter);

    [CanBeNull] new IFieldValueReference<TValue> GetInstanceFieldReference([NotNull] string name, bool searchInBaseTypes = false, bool throwIfAbsent = false);

    [CanBeNull] new IPropertyValueReference<TValue> GetInstancePropertyReference([NotNull] string name, bool searchInBaseTypes = false, bool throwIfAbsent = false);

    [CanBeNull] new IValueReference<TValue> GetInstanceMethodInvocationReference([NotNull] Func<IMetadataMethodLite, bool> selector);

    /// <summary>Calls the instance method on the object with the arguments and gives the result.</summary>
    TValue CallInstanceMethod([NotNull] IValueFetchOptions options, [NotNull] IMetadataMethodLite method, [NotNull] params TValue[] arguments);

    /// <summary>The number an enum value stands for, widened to long.</summary>
    long GetEnumValueAsLong([NotNull] IValueFetchOptions options);
  }
}
