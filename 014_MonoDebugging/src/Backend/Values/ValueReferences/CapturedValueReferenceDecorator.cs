/*
 * Wraps another value reference so it can appear under a new name and, optionally, a different
 * origin kind. Reading, writing, type, role, frame and parent all pass straight through to the
 * wrapped reference; only the name, origin kind and flags belong to the wrapper.
 */
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.Values.ValueReferences;

/// <summary>
/// if <see cref="kind"/> is null, then simply delegates/transmits <see cref="originValueReference"/>'s <see cref="IValueReference.OriginKind"/>
/// </summary>
public class CapturedValueReferenceDecorator<TValue> : IValueReference<TValue>
{
  private readonly ValueOriginKind? myKind;

  public CapturedValueReferenceDecorator(IValueReference<TValue> originValueReference, string name, ValueOriginKind? kind, ValueFlags flags = ValueFlags.CapturedValue | ValueFlags.PinnableToTop)
  {
    OriginReference = originValueReference;
    DefaultName = name;
    myKind = kind;
    // Flags are OR-ed with the origin's, so the wrapper can add bits but never clear ones the
    // origin already has. By default it adds CapturedValue and PinnableToTop.
    DefaultFlags = flags | originValueReference.DefaultFlags;
  }

  public IValueReference<TValue> OriginReference { get; }

  public IMetadataTypeLite DeclaredType => OriginReference.DeclaredType;
  public string DefaultName { get; }

  public TValue GetValue(IValueFetchOptions options) => OriginReference.GetValue(options);

  public ValueOriginKind OriginKind => myKind ?? OriginReference.OriginKind;
  public ValueFlags DefaultFlags { get; }

  public IStackFrame OriginatingFrame => OriginReference.OriginatingFrame;

  public IValueRole GetPrimaryRole(IValueFetchOptions options) => OriginReference.GetPrimaryRole(options);

  public bool IsWriteable => OriginReference.IsWriteable;

  public void SetValue(TValue value, IValueFetchOptions options) => OriginReference.SetValue(value, options);

  public IDebuggerHierarchyObject Parent => OriginReference.Parent;
}
