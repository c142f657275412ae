/*
 * Array value role for the soft debugger. Every member fetches the value again through
 * ValueReference with the creation options and casts it to ArrayMirror, throwing "The value is not
 * an array" otherwise. It then reads the rank, lengths, lower bounds or element type, or indexes
 * into the array. Nothing is cached, so each call sees the current debuggee value.
 */
using System;
using MetadataLite.API;
using Mono.Debugger.Soft;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Soft.MetadataLite;
using Mono.Debugging.Soft.MetadataLite.SoftMetadataLite;
using Mono.Debugging.Soft.Utils;
using TypeSystem;
using IMetadataTypeLite = Mono.Debugging.MetadataLite.API.IMetadataTypeLite;

namespace Mono.Debugging.Soft.Values.ValueRoles
{
  public class SoftArrayValueRole : ArrayValueRoleBase<Value>
  {
    public SoftArrayValueRole(
      IValueReference<Value> valueReference,
      IReifiedType reifiedType,
      IValueServicesFacade<Value> valueServicesFacade,
      IValueFetchOptions creationOptions) : base(valueReference, reifiedType, valueServicesFacade, creationOptions)
    {
    }

    private ArrayMirror ArrayValue() =>
      ValueReference.GetValue(CreationOptions).AsStrong<ArrayMirror>("The value is not an array");

    public override int Rank => ArrayValue().Rank;

    public override int[] Dimensions => ArrayValue().GetLengths();

    public override int[] BaseIndices => ArrayValue().GetLowerBounds();

    public override IMetadataTypeLite ElementType =>
      ((Value)ArrayValue()).Type.GetElementType().ToLite();

    public override Value GetElement(params int[] indices) => ArrayValue()[indices];

    /// <summary>
    /// Each property read here triggers a fresh fetch of the array value.
    /// </summary>
    public override void SetElement(Value newElementValue, params int[] indices)
    {
      // For elements that are not runtime value types, the new value goes through BoxIfNeeded in
      // the frame the reference came from. Value-type elements are stored as they are.
      if (!ElementType.IsRuntimeValueType())
      {
        var boxStackFrame = ValueReference.OriginatingFrame;
        newElementValue = newElementValue.BoxIfNeeded(boxStackFrame, (SoftDebuggerSession)boxStackFrame.DebuggerSession);
      }

      // The indices must match the array's rank and bounds; the mirror's indexer receives them
      // unchanged.
      ArrayValue()[indices] = newElementValue;
    }
  }
}
