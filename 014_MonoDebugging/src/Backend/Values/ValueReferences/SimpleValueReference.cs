using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>
  /// A value that has no place of its own (a result of a call or of an operator): it is read as is
  /// and cannot be written.
  /// </summary>
  public class SimpleValueReference<TValue> : IValueReference<TValue>
  {
    private readonly TValue myValue;
    private readonly IValueRoleFactory<TValue> myRoleFactory;

    public SimpleValueReference(TValue value, [NotNull] IStackFrame originatingFrame, [NotNull] IValueRoleFactory<TValue> roleFactory,
      [CanBeNull] string name = null)
    {
      myValue = value;
      OriginatingFrame = originatingFrame;
      myRoleFactory = roleFactory;
      DefaultName = name ?? string.Empty;
    }

    public IDebuggerHierarchyObject Parent => OriginatingFrame;

    public IMetadataTypeLite DeclaredType => null;

    public string DefaultName { get; }

    public ValueOriginKind OriginKind => ValueOriginKind.Other;

    public ValueFlags DefaultFlags => ValueFlags.None;

    public IStackFrame OriginatingFrame { get; }

    public bool IsWriteable => false;

    public IValueRole GetPrimaryRole(IValueFetchOptions options) => myRoleFactory.GetPrimaryRole(this, options);

    public TValue GetValue(IValueFetchOptions options) => myValue;

    public void SetValue(TValue value, IValueFetchOptions options) => throw ValueErrors.ReadOnlyReference("The value is read-only");
  }
}
