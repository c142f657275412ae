/*
 * Wraps a member reference together with an owner type. The owner type is the only thing the
 * wrapper adds; name, value, writes, role, flags, frame and parent are forwarded unchanged to the
 * wrapped reference.
 */
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.Values.ValueReferences;

internal class HiddenBaseMemberReferenceDecorator<TValue> : IValueReference<TValue>, IMetadataEntityValueReference
{
  public IValueReference<TValue> OriginReference { get; }
  /// <summary>
  /// Stored as given and never checked against the origin's type.
  /// </summary>
  public IMetadataTypeLite OwnerType { get; }

  public HiddenBaseMemberReferenceDecorator(IValueReference<TValue> originReference, IMetadataTypeLite ownerType)
  {
    OriginReference = originReference;
    OwnerType = ownerType;
  }

  public IMetadataTypeLite DeclaredType => OriginReference.DeclaredType;

  public string DefaultName => OriginReference.DefaultName;

  public TValue GetValue(IValueFetchOptions options) => OriginReference.GetValue(options);

  public bool IsWriteable => OriginReference.IsWriteable;

  public void SetValue(TValue value, IValueFetchOptions options) => OriginReference.SetValue(value, options);

  public ValueOriginKind OriginKind => OriginReference.OriginKind;
  public ValueFlags DefaultFlags => OriginReference.DefaultFlags;
  public IStackFrame OriginatingFrame => OriginReference.OriginatingFrame;

  public IValueRole GetPrimaryRole(IValueFetchOptions options) => OriginReference.GetPrimaryRole(options);

  /// <summary>
  /// Null when the origin does not implement IMetadataEntityValueReference, since this decorator
  /// has no metadata entity of its own.
  /// </summary>
  public IMetadataEntityLite? Entity => (OriginReference as IMetadataEntityValueReference)?.Entity;

  /// <summary>
  /// The parent is the origin's parent, the object that owns the member.
  /// </summary>
  public IDebuggerHierarchyObject Parent => OriginReference.Parent;
}
