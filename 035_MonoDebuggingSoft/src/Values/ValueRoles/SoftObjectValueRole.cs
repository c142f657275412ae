/*
 * Reads and writes the fields of an object or struct value for the shared object role logic. Each
 * access fetches the value again through its reference and dispatches on what it gets. Static
 * fields go to the declaring type, object fields to the object mirror, and struct fields are
 * reached by name. The base role reuses the same reference with the base reified type, so
 * inherited fields are read from the same value.
 */
using System;
using Mono.Debugger.Soft;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Commons.Values.ValueRoles;
using Mono.Debugging.Soft.MetadataLite.SoftMetadataLite;
using TypeSystem;

namespace Mono.Debugging.Soft.Values.ValueRoles
{
  /// <summary>An object or a struct: its fields are read and written through its mirror.</summary>
  public class SoftObjectValueRole : ObjectValueRoleBase<Value>
  {
    public SoftObjectValueRole(IValueReference<Value> reference, IReifiedType type, IValueFetchOptions options, IMetadataLiteInvocator<Value> invocator,
      IValueRoleFactory<Value> roleFactory)
      : base(reference, type, options, invocator, roleFactory)
    {
    }

    /// <summary>
    /// Fetched anew on every access, never cached.
    /// </summary>
    private Value Object => ValueReference.GetValue(CreationOptions);

    /// <summary>
    /// Null at the top of the hierarchy, when the reified type has no base.
    /// </summary>
    public override IObjectValueRole<Value> Base =>
      ReifiedType.Base is { } baseType ? new SoftObjectValueRole(ValueReference, baseType, CreationOptions, Invocator, RoleFactory) : null;

    /// <summary>
    /// The object's address in the debuggee; structs and other values give 0.
    /// </summary>
    public override long UniqueId => Object is ObjectMirror objectMirror ? objectMirror.Address : 0;

    public override Value GetFieldValue(IMetadataFieldLite metadataField)
    {
      var field = ((SoftMetadataFieldLite)metadataField).Mirror;
      // The static test comes first, so a static field is read from its type whatever the value
      // is, even a struct.
      return Object switch
      {
        _ when field.IsStatic => field.DeclaringType.GetValue(field),
        ObjectMirror objectMirror => objectMirror.GetValue(field),
        StructMirror structMirror => structMirror[field.Name],
        var other => throw new InvalidOperationException($"{other} has no field {field.Name}")
      };
    }

    public override void SetFieldValue(IMetadataFieldLite metadataField, Value newValue)
    {
      var field = ((SoftMetadataFieldLite)metadataField).Mirror;
      switch (Object)
      {
        case var _ when field.IsStatic:
          field.DeclaringType.SetValue(field, newValue);
          break;
        case ObjectMirror objectMirror:
          objectMirror.SetValue(field, newValue);
          break;
        case StructMirror structMirror:
          structMirror[field.Name] = newValue;
          break;
      }
    }
  }
}
