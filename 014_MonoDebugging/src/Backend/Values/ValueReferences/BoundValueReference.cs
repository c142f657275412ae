using JetBrains.Annotations;
using Mono.Debugging.Backend.SyntheticVariable;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>A reference that reads and writes another one and shows it otherwise (another name, another frame).</summary>
  public class BoundValueReference<TValue> : IValueReference<TValue> where TValue : class
  {
    public BoundValueReference([NotNull] IValueReference<TValue> originValue) => OriginValue = originValue;

    [NotNull] protected IValueReference<TValue> OriginValue { get; }

    public virtual IDebuggerHierarchyObject Parent => OriginValue.Parent;
    public virtual IMetadataTypeLite DeclaredType => OriginValue.DeclaredType;
    public virtual string DefaultName => OriginValue.DefaultName;
    public virtual ValueOriginKind OriginKind => OriginValue.OriginKind;
    public virtual ValueFlags DefaultFlags => OriginValue.DefaultFlags;
    public virtual IStackFrame OriginatingFrame => OriginValue.OriginatingFrame;
    public bool IsWriteable => OriginValue.IsWriteable;

    /// <summary>The role of this reference (not of the origin), so what is shown of it has this reference's name and frame.</summary>
    public IValueRole GetPrimaryRole(IValueFetchOptions options) => OriginValue.GetPrimaryRole(options);

    public TValue GetValue(IValueFetchOptions options) => OriginValue.GetValue(options);

    public void SetValue(TValue value, IValueFetchOptions options) => OriginValue.SetValue(value, options);

    public override string ToString() => DefaultName;
  }

  /// <summary>A reference shown in the given frame (a synthetic variable belongs to no frame of its own).</summary>
  public sealed class FrameBoundValueReference<TValue> : BoundValueReference<TValue> where TValue : class
  {
    public FrameBoundValueReference([NotNull] IValueReference<TValue> originValue, [NotNull] IStackFrame frame) : base(originValue) =>
      OriginatingFrame = frame;

    public override IStackFrame OriginatingFrame { get; }
  }

  public static class BoundValueReferenceEx
  {
    [NotNull]
    public static FrameBoundValueReference<TValue> ToFrameBound<TValue>([NotNull] this IValueReference<TValue> reference, [NotNull] IStackFrame frame)
      where TValue : class => new FrameBoundValueReference<TValue>(reference, frame);

    [NotNull]
    public static BoundValueReference<TValue> ToNameBound<TValue>([NotNull] this IValueReference<TValue> reference, [NotNull] string name)
      where TValue : class => new NameBoundValueReference<TValue>(reference, name);
  }
}
