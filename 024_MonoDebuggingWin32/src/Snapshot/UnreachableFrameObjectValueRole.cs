/*
 * Object role for a value from an unreachable frame, built with the refusing invocator and a role
 * factory bound to the same reified type. The base role, field reads and field writes all throw
 * NotSupportedException, leaving only type information usable.
 */
using System;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.TypeSystem;

namespace Mono.Debugging.Win32.Snapshot
{
  public class UnreachableFrameObjectValueRole : ObjectValueRoleBase<ICorValue>
  {
    /// <summary>
    /// Each instance takes the current counter value and advances it, so the first role gets 0 and
    /// the second gets 1.
    /// </summary>
    public override long UniqueId { get; } = ourCounter++;
    private static int ourCounter;

    public UnreachableFrameObjectValueRole(IValueReference<ICorValue> valueReference, IValueFetchOptions creationOptions, global::TypeSystem.IReifiedType reifiedType)
      : base(valueReference, reifiedType, creationOptions, UnreachableFrameMetadataInvocator.Instance, new UnreachableFrameValueRoleFactory(reifiedType))
    {
    }

    public override IObjectValueRole<ICorValue> Base => throw new NotSupportedException();
    public override ICorValue GetFieldValue(IMetadataFieldLite metadataField)
    {
      throw new NotSupportedException();
    }

    public override void SetFieldValue(IMetadataFieldLite metadataField, ICorValue newValue)
    {
      throw new NotSupportedException();
    }
  }
}
