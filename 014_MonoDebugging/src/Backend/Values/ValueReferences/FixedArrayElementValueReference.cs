/*
 * Base for references to one element of an array, leaving how the element is read to subclasses
 * through the abstract GetValue and the protected value factory. Name, type, parent, frame and
 * origin kind are fixed at construction. Elements are read-only unless a subclass overrides
 * IsWriteable and SetValue.
 */
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.Services;

namespace Mono.Debugging.Backend.Values.ValueReferences;

public abstract class FixedArrayElementValueReference<TValue> : IValueReference<TValue>
  where TValue : class
{
  private readonly IValueRoleFactory<TValue> myFactory;
  protected readonly IValueFactory<TValue> ValueFactory;

  public abstract TValue GetValue(IValueFetchOptions options);

  protected FixedArrayElementValueReference(IValueRoleFactory<TValue> factory, IValueReference parent, IValueFactory<TValue> valueFactory,
    IStackFrame stackFrame, int index, IMetadataTypeLite type)
  {
    OriginatingFrame = stackFrame;
    myFactory = factory;
    ValueFactory = valueFactory;
    // The name is the index in brackets; for example, index 3 gives "[3]".
    DefaultName = $"[{index}]";
    DeclaredType = type;
    OriginKind = ValueOriginKind.ArrayElement;
    DefaultFlags = ValueFlags.None;
    Parent = parent;
  }

  public IDebuggerHierarchyObject Parent { get; }

  public IMetadataTypeLite DeclaredType { get; }
  public string DefaultName { get; }
  public IValueRole GetPrimaryRole(IValueFetchOptions options) => myFactory.GetPrimaryRole(this, options);

  public virtual bool IsWriteable => false;
  /// <summary>
  /// Throws NotSupportedException unless a subclass overrides it together with IsWriteable.
  /// </summary>
  public virtual void SetValue(TValue? value, IValueFetchOptions options) => throw new NotSupportedException();

  public ValueOriginKind OriginKind { get; }
  public ValueFlags DefaultFlags { get; }
  public IStackFrame OriginatingFrame { get; }
}
