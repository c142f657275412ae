/*
 * Reads and writes the fields of a debuggee class or struct instance through ICorDebugObjectValue,
 * and exposes a base-type view and an address-based identity. On every access the value is fetched
 * again from the stored reference, using the creation options. A field read that reports the class
 * as not loaded warms up the type and retries once. A field write copies the new value into the
 * result of a fresh field read.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.Interop.WinApi;
using MetadataLite.API;
using MetadataLite.JetMetadataLite;
using MetadataLite.Services;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Commons.Values.ValueRoles;
using Mono.Debugging.Win32.TypeSystem;
using Mono.Debugging.Win32.Utils;
using TypeSystem;

namespace Mono.Debugging.Win32.Values.ValueRoles
{
  [PublicAPI]
  public class CorObjectValueRole : ObjectValueRoleBase<ICorValue>
  {
    public CorObjectValueRole(
      IValueReference<ICorValue> valueReference,
      CorReifiedType reifiedType,
      IValueFetchOptions creationOptions,
      IMetadataLiteInvocator<ICorValue> invocator,
      IValueRoleFactory<ICorValue> roleFactory
    ) : base(valueReference, reifiedType, creationOptions, invocator, roleFactory)
    {
      var elementType = reifiedType.CorType.Type();
      // Any element type other than CLASS or VALUETYPE throws, so every instance of this role
      // wraps a class or a struct.
      if (elementType != CorElementType.ELEMENT_TYPE_CLASS && elementType != CorElementType.ELEMENT_TYPE_VALUETYPE)
      {
        throw new InvalidOperationException("Object role can be created only for CLASS or VALUETYPE");
      }

      myValueReference = valueReference;
      myReifiedType = reifiedType;
    }

    private readonly IValueReference<ICorValue> myValueReference;
    private readonly CorReifiedType myReifiedType;
    
    /// <summary>
    /// This is evaluated on every access, so each use fetches the value again and throws if the
    /// interface query fails.
    /// </summary>
    private ICorDebugObjectValue ObjectValue => 
      myValueReference.GetValue(CreationOptions).Value.Unwrap().QIThrowError<ICorDebugObjectValue>(
      "The value is not an object");
    
    /// <summary>
    /// The base view shares the same value reference and options but uses the base reified type, so
    /// field reads go through the base class. It is null when the type has no base.
    /// </summary>
    public override IObjectValueRole<ICorValue> Base => 
      myReifiedType.Base is var baseCorType && baseCorType != null ? 
      new CorObjectValueRole(myValueReference, (CorReifiedType) baseCorType, CreationOptions, Invocator, RoleFactory) :
      null;

    public override ICorValue GetFieldValue(IMetadataFieldLite metadataField)
    {
      // Despite its name, corDebugClass holds the field metadata whose token is passed below, and
      // debugField holds the class.
      var corDebugClass = ((JetMetadataFieldLite) metadataField).MetadataField;
      var debugField = myReifiedType.CorType.GetClass();
      
      var hr = ObjectValue.GetFieldValue(
        debugField, 
        corDebugClass.Token.Value, 
          out var value);

      // On class-not-loaded, E_FAIL or static-var-not-available, the type is warmed up from the
      // reference's originating frame, and the read is tried exactly once more.
      if (hr.IsOneOfHResults(
        HResults.CORDBG_E_CLASS_NOT_LOADED,
        HResults.E_FAIL,
        HResults.CORDBG_E_STATIC_VAR_NOT_AVAILABLE))
      {
        // Try to resolve the issue and try again

        myReifiedType.WarmUpType(myValueReference.OriginatingFrame, CreationOptions);
        hr = ObjectValue.GetFieldValue(
          debugField, 
          corDebugClass.Token.Value, 
          out value);
      }

      // If the retried read still fails with class-not-loaded or E_FAIL, a field read error with a
      // specific message is thrown; any other failure goes to ThrowIfFailed below.
      if (hr == (int) HResults.CORDBG_E_CLASS_NOT_LOADED ||
        hr == (int) HResults.E_FAIL)
      {
        throw ValueErrors.FieldReadError("Debugger failed to read the field value because its type has not been loaded yet");
      }

      if (hr == (int) HResults.CORDBG_E_ENC_HANGING_FIELD)
      {
        throw ValueErrors.FieldReadError("The field was added via Edit and Continue after the class was loaded");
      }
      
      hr.ThrowIfFailed("Failed to read field value", ValueErrors.FieldReadError);

      return SimpleCorValue.Create(value);
    }

    public override void SetFieldValue(IMetadataFieldLite metadataField, ICorValue newValue)
    {
      // Writing first reads the current field value and then copies into it, so a write takes the
      // same warm-up, retry and error paths as a read.
      var corValue = GetFieldValue(metadataField);
      newValue.Value.CopyTo(corValue.Value, false);
    }

    public override long UniqueId
    {
      get
      {
        // The object's address serves as its identity, and -1 is returned when the address cannot
        // be read.
        if (ObjectValue.GetAddress(out var rvaAddress).FAILED())
        {
          return -1;
        }

        return (long) rvaAddress;
      }
    }
  }
}
