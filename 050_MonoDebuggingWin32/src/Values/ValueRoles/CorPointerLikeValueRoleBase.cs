/*
 * Base for roles that reach their target value by dereferencing an ICorDebugReferenceValue. A
 * subclass supplies only Description, which appears in every error message. ReferenceValue fetches
 * and casts the value again on each access, and reading, writing, the writability check and the
 * address all start from it.
 */
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using SharpGen.Runtime;
using JetBrains.Debugger.CorApi.SharpGenUtil;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Commons.Values.ValueRoles;
using Mono.Debugging.Win32.Utils;
using TypeSystem;

namespace Mono.Debugging.Win32.Values.ValueRoles
{
  public abstract class CorPointerLikeValueRoleBase : PointerLikeValueRoleBase<ICorValue>
  {
    protected CorPointerLikeValueRoleBase(
      [NotNull] IValueRoleFactory<ICorValue> roleFactory,
      [NotNull] IValueReference<ICorValue> valueReference, 
      [NotNull] IReifiedType reifiedType, 
      [NotNull] IValueFetchOptions creationOptions
    ) : base(roleFactory, valueReference, reifiedType, creationOptions) { }
    
    protected abstract string Description { get; }

    protected ICorDebugReferenceValue ReferenceValue => 
           ValueReference.GetValue(CreationOptions).Value
             .QIThrowError<ICorDebugReferenceValue>($"The value is not {Description}");

    public override ICorValue UnderlyingValue
    {
      get
      {
        var referenceValue = ReferenceValue;
        // A null reference throws a null-dereference error before Dereference is attempted.
        if (referenceValue.IsNull())
        {
          throw ValueErrors.NullPointerDereferenceError();
        }

        referenceValue.Dereference(out var value)
          .ThrowIfFailed($"Failed to dereference {Description}", ValueErrors.ValueError);
        
        return SimpleCorValue.Create(value);
      }
      set
      {
        ReferenceValue.Dereference(out var underlyingValue)
          .ThrowIfFailed($"Failed to dereference {Description}", ValueErrors.ValueError);
        
        // Writing is allowed only when the dereferenced value supports ICorDebugGenericValue; any
        // other value throws a read-only error that names its element type.
        var corGenericValue = underlyingValue.QI<ICorDebugGenericValue>();
        if (corGenericValue == null)
        {
          throw ValueErrors.ReadOnlyReference($"The value of element type {underlyingValue.Type()} is not supported for writing");
        }

        value.Value.CopyTo(underlyingValue, false);
      }
    }

    public override bool CanWrite
    {
      get
      {
        ReferenceValue.Dereference(out var underlyingValue)
          .ThrowIfFailed($"Failed to dereference {Description}", ValueErrors.ValueError);

        // This uses the same test as the setter, so a true result means the setter will not raise
        // the read-only error.
        return underlyingValue.QI<ICorDebugGenericValue>() != null;
      }
    }
    
    public override ulong Address
    {
      get
      {
        // GetValue on the reference value returns the address that the reference points to.
        ReferenceValue.GetValue(out var address)
          .ThrowIfFailed($"Failed to get address of {Description}", ValueErrors.ValueError);

        return address;
      }
    }
  }
}
