/*
 * Gives object roles their common lookups over a runtime value. Instance fields, properties and
 * method invocations are found in metadata and handed out as reference objects bound to this role.
 * Reading and writing fields, the base role and the identity are left to subclasses. Name lookups
 * for fields and properties walk the chain of Base roles, whereas method lookup walks metadata
 * base types. Enum values are read from their value__ field and widened to long with
 * Convert.ToInt64.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.Services;
using TypeSystem;

namespace Mono.Debugging.Commons.Values.ValueRoles
{
  /// <summary>
  /// The object role of a runtime's values: fields are read through the runtime, properties and
  /// methods are called in the debuggee; a runtime supplies the reading and writing of fields, the
  /// base type's role and the object's identity.
  /// </summary>
  public abstract class ObjectValueRoleBase<TValue> : IObjectValueRole<TValue>, IMutableToObjectValueRole<TValue>
    where TValue : class
  {
    /// <summary>
    /// All five arguments are kept as given; nothing is read from the debuggee here.
    /// </summary>
    protected ObjectValueRoleBase([NotNull] IValueReference<TValue> valueReference, [NotNull] IReifiedType reifiedType,
      [NotNull] IValueFetchOptions creationOptions, [NotNull] IMetadataLiteInvocator<TValue> invocator, [NotNull] IValueRoleFactory<TValue> roleFactory)
    {
      ValueReference = valueReference;
      ReifiedType = reifiedType;
      CreationOptions = creationOptions;
      Invocator = invocator;
      RoleFactory = roleFactory;
    }

    public IValueReference<TValue> ValueReference { get; }
    IValueReference IValueRole.ValueReference => ValueReference;
    public IReifiedType ReifiedType { get; }
    public IMetadataTypeLite Type => ReifiedType.MetadataType;

    /// <summary>The options the role was made with; the fields are read with them.</summary>
    [NotNull] public IValueFetchOptions CreationOptions { get; }

    [NotNull] protected IMetadataLiteInvocator<TValue> Invocator { get; }
    [NotNull] protected IValueRoleFactory<TValue> RoleFactory { get; }

    /// <summary>
    /// The role of the base type; the name lookups below stop walking when it is null.
    /// </summary>
    public abstract IObjectValueRole<TValue> Base { get; }
    IObjectValueRole IObjectValueRole.Base => Base;
    public abstract long UniqueId { get; }

    /// <summary>Reads the instance field of the object.</summary>
    public abstract TValue GetFieldValue([NotNull] IMetadataFieldLite metadataField);

    /// <summary>Writes the instance field of the object.</summary>
    public abstract void SetFieldValue([NotNull] IMetadataFieldLite metadataField, TValue newValue);

    /// <summary>
    /// This is already an object role, so the conversion returns it unchanged.
    /// </summary>
    public IObjectValueRole<TValue> ToObject() => this;

    public IEnumerable<IFieldValueReference<TValue>> GetInstanceFieldReferences() => GetInstanceFieldReferences(_ => true);

    IEnumerable<IFieldValueReference> IObjectValueRole.GetInstanceFieldReferences() => GetInstanceFieldReferences();

    /// <summary>
    /// Static fields are left out. The query is deferred, so the filter runs and new reference
    /// objects are made each time the result is enumerated.
    /// </summary>
    public IEnumerable<IFieldValueReference<TValue>> GetInstanceFieldReferences(Func<IMetadataFieldLite, bool> filter) =>
      Type.GetFields()
        .Where(field => !field.IsStatic && filter(field))
        .Select(field => (IFieldValueReference<TValue>)new InstanceFieldValueReference<TValue>(this, field, RoleFactory));

    public IEnumerable<IPropertyValueReference<TValue>> GetInstancePropertyReferences() => GetInstancePropertyReferences(_ => true);

    IEnumerable<IPropertyValueReference> IObjectValueRole.GetInstancePropertyReferences() => GetInstancePropertyReferences();

    /// <summary>
    /// Skips static properties and properties with no getter; like the field query, this one is
    /// deferred.
    /// </summary>
    public IEnumerable<IPropertyValueReference<TValue>> GetInstancePropertyReferences(Func<IMetadataPropertyLite, bool> filter) =>
      Type.GetProperties()
        .Where(property => !property.IsStatic && property.Getter != null && filter(property))
        .Select(property => (IPropertyValueReference<TValue>)new InstancePropertyValueReference<TValue>(this, property, RoleFactory));

    public IFieldValueReference<TValue> GetInstanceFieldReference(string name, bool searchInBaseTypes = false, bool throwIfAbsent = false)
    {
      // Each step asks that role's own GetInstanceFieldReferences, so subclass overrides apply.
      // The walk moves to Base when searchInBaseTypes or throwIfAbsent is true; with both false,
      // only this role is searched. For example, throwIfAbsent alone still finds a field declared
      // two levels up.
      for (IObjectValueRole<TValue> role = this; role != null; role = searchInBaseTypes || throwIfAbsent ? role.Base : null)
        if (role.GetInstanceFieldReferences(field => field.Name == name).FirstOrDefault() is { } field)
          return field;
      // Returns null when the field is absent and throwing was not asked for. The error names this
      // role's type even after a search of the base chain.
      return throwIfAbsent ? throw ValueErrors.ValueError($"There is no field '{name}' on {Type.FullName}") : null;
    }

    IFieldValueReference IObjectValueRole.GetInstanceFieldReference(string name, bool searchInBaseTypes, bool throwIfAbsent) =>
      GetInstanceFieldReference(name, searchInBaseTypes, throwIfAbsent);

    public IPropertyValueReference<TValue> GetInstancePropertyReference(string name, bool searchInBaseTypes = false, bool throwIfAbsent = false)
    {
      // Walks the same way as the field lookup, over properties that pass the static and getter
      // filter.
      for (IObjectValueRole<TValue> role = this; role != null; role = searchInBaseTypes || throwIfAbsent ? role.Base : null)
        if (role.GetInstancePropertyReferences(property => property.Name == name).FirstOrDefault() is { } property)
          return property;
      return throwIfAbsent ? throw ValueErrors.ValueError($"There is no property '{name}' on {Type.FullName}") : null;
    }

    IPropertyValueReference IObjectValueRole.GetInstancePropertyReference(string name, bool searchInBaseTypes, bool throwIfAbsent) =>
      GetInstancePropertyReference(name, searchInBaseTypes, throwIfAbsent);

    public IValueReference<TValue> GetInstanceMethodInvocationReference(Func<IMetadataMethodLite, bool> selector)
    {
      // Walks metadata base types through GetBaseType, not Base roles. The most derived type with
      // a matching instance method wins, and the reference stays bound to this object even when
      // the method is inherited. Returns null when no type has one.
      for (var type = Type; type != null; type = type.GetBaseType())
        if (type.GetMethods().FirstOrDefault(method => !method.IsStatic && selector(method)) is { } method)
          return new InstanceMethodInvocationValueReference<TValue>(this, method, RoleFactory);
      return null;
    }

    IValueReference IObjectValueRole.GetInstanceMethodInvocationReference(Func<IMetadataMethodLite, bool> selector) => GetInstanceMethodInvocationReference(selector);

    /// <summary>
    /// Passes Type as the declaring type, and the method's own generic arguments when it is
    /// generic, otherwise none. The receiver is read fresh with the given options, and the
    /// arguments are passed through unchanged.
    /// </summary>
    public TValue CallInstanceMethod(IValueFetchOptions options, IMetadataMethodLite method, params TValue[] arguments) =>
      Invocator.CallMethod(ValueReference.OriginatingFrame, options, Type, method,
        method.IsGenericMethod ? method.GenericArguments : Array.Empty<IMetadataTypeLite>(), ValueReference.GetValue(options), arguments);

    /// <summary>The number an enum value holds in its <c>value__</c> field, widened to long.</summary>
    public long GetEnumValueAsLong(IValueFetchOptions options) =>
      Convert.ToInt64(GetInstanceFieldReference("value__", throwIfAbsent: true).AsPrimitive(options).GetPrimitive());

    /// <summary>
    /// For example "System.String (42)" for UniqueId 42.
    /// </summary>
    public override string ToString() => $"{Type.FullName} ({UniqueId})";
  }
}
