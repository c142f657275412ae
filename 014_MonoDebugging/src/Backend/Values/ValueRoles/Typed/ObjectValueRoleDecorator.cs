using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using TypeSystem;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed
{
  /// <summary>
  /// An object role that adds the reading of one runtime type's fields to the role it wraps; all
  /// else is the wrapped role's.
  /// </summary>
  public abstract class ObjectValueRoleDecorator<TValue> : IObjectValueRole<TValue>, IMutableToObjectValueRole<TValue>
    where TValue : class
  {
    protected ObjectValueRoleDecorator([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options)
    {
      Role = role;
      Options = options;
    }

    /// <summary>The wrapped role.</summary>
    [NotNull] public IObjectValueRole<TValue> Role { get; }

    /// <summary>The options the role was made with; its fields are read with them.</summary>
    [NotNull] protected IValueFetchOptions Options { get; }

    /// <summary>The field's reference; an error when the type has no such field.</summary>
    [NotNull]
    protected IFieldValueReference<TValue> GetField([NotNull] string name) =>
      Role.GetInstanceFieldReference(name, true) ?? throw ValueErrors.ValueError($"There is no field '{name}' on {Role.Type.FullName}");

    /// <summary>The first of the fields that the type has; null when it has none of them.</summary>
    [CanBeNull]
    protected IFieldValueReference<TValue> TryGetField([NotNull] params string[] names)
    {
      foreach (var name in names)
        if (Role.GetInstanceFieldReference(name, true) is { } field)
          return field;
      return null;
    }

    /// <summary>The object a field holds; null when the field holds null or is not there.</summary>
    [CanBeNull]
    protected IObjectValueRole<TValue> GetObjectField([NotNull] params string[] names)
    {
      var field = TryGetField(names);
      return field == null || field.IsNull(Options) ? null : field.AsObjectSafe(Options);
    }

    /// <summary>The primitive a field holds, converted to the given type.</summary>
    protected T GetPrimitiveField<T>([NotNull] string name) => GetField(name).AsPrimitive(Options).GetPrimitive<T>();

    public IValueReference<TValue> ValueReference => Role.ValueReference;
    IValueReference IValueRole.ValueReference => Role.ValueReference;
    public IReifiedType ReifiedType => Role.ReifiedType;
    public IMetadataTypeLite Type => Role.Type;
    public long UniqueId => Role.UniqueId;
    public IObjectValueRole<TValue> Base => Role.Base;
    IObjectValueRole IObjectValueRole.Base => Role.Base;

    public IObjectValueRole<TValue> ToObject() => this;

    public IEnumerable<IFieldValueReference<TValue>> GetInstanceFieldReferences() => Role.GetInstanceFieldReferences();
    IEnumerable<IFieldValueReference> IObjectValueRole.GetInstanceFieldReferences() => Role.GetInstanceFieldReferences();
    public IEnumerable<IFieldValueReference<TValue>> GetInstanceFieldReferences(Func<IMetadataFieldLite, bool> filter) => Role.GetInstanceFieldReferences(filter);
    public IEnumerable<IPropertyValueReference<TValue>> GetInstancePropertyReferences() => Role.GetInstancePropertyReferences();
    IEnumerable<IPropertyValueReference> IObjectValueRole.GetInstancePropertyReferences() => Role.GetInstancePropertyReferences();
    public IEnumerable<IPropertyValueReference<TValue>> GetInstancePropertyReferences(Func<IMetadataPropertyLite, bool> filter) => Role.GetInstancePropertyReferences(filter);
    public IFieldValueReference<TValue> GetInstanceFieldReference(string name, bool searchInBaseTypes = false, bool throwIfAbsent = false) => Role.GetInstanceFieldReference(name, searchInBaseTypes, throwIfAbsent);
    IFieldValueReference IObjectValueRole.GetInstanceFieldReference(string name, bool searchInBaseTypes, bool throwIfAbsent) => Role.GetInstanceFieldReference(name, searchInBaseTypes, throwIfAbsent);
    public IPropertyValueReference<TValue> GetInstancePropertyReference(string name, bool searchInBaseTypes = false, bool throwIfAbsent = false) => Role.GetInstancePropertyReference(name, searchInBaseTypes, throwIfAbsent);
    IPropertyValueReference IObjectValueRole.GetInstancePropertyReference(string name, bool searchInBaseTypes, bool throwIfAbsent) => Role.GetInstancePropertyReference(name, searchInBaseTypes, throwIfAbsent);
    public IValueReference<TValue> GetInstanceMethodInvocationReference(Func<IMetadataMethodLite, bool> selector) => Role.GetInstanceMethodInvocationReference(selector);
    IValueReference IObjectValueRole.GetInstanceMethodInvocationReference(Func<IMetadataMethodLite, bool> selector) => Role.GetInstanceMethodInvocationReference(selector);
    public TValue CallInstanceMethod(IValueFetchOptions options, IMetadataMethodLite method, params TValue[] arguments) => Role.CallInstanceMethod(options, method, arguments);
    public long GetEnumValueAsLong(IValueFetchOptions options) => Role.GetEnumValueAsLong(options);

    /// <summary>Two roles of one object are equal, so a decorator can key a map of the objects it stands for.</summary>
    public override bool Equals(object obj) => obj is ObjectValueRoleDecorator<TValue> other && other.GetType() == GetType() && other.UniqueId == UniqueId;

    public override int GetHashCode() => UniqueId.GetHashCode();

    public override string ToString() => $"{GetType().Name}({Type.FullName}, {UniqueId})";
  }
}
