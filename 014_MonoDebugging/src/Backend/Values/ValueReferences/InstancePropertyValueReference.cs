/*
 * Two references to values that an object produces by running its code in the debuggee. One is a
 * property, read through its getter and written through its setter. The other is a parameterless
 * method whose result is read by calling it. Both go through the owner role's CallInstanceMethod,
 * so each read runs debuggee code again and may return a different value.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>An instance property of an object: reading calls its getter in the debuggee, writing its setter.</summary>
  public class InstancePropertyValueReference<TValue> : IPropertyValueReference<TValue>, IMetadataEntityValueReference where TValue : class
  {
    private readonly IObjectValueRole<TValue> myOwner;
    private readonly IValueRoleFactory<TValue> myRoleFactory;

    public InstancePropertyValueReference([NotNull] IObjectValueRole<TValue> owner, [NotNull] IMetadataPropertyLite property, [NotNull] IValueRoleFactory<TValue> roleFactory)
    {
      myOwner = owner;
      Property = property;
      myRoleFactory = roleFactory;
    }

    public IMetadataPropertyLite Property { get; }
    public IMetadataEntityLite Entity => Property;
    public IDebuggerHierarchyObject Parent => myOwner.ValueReference;
    public IMetadataTypeLite DeclaredType => Property.Type;
    public string DefaultName => Property.Name;
    /// <summary>
    /// Marked with the Property origin, while fields and method results use Other.
    /// </summary>
    public ValueOriginKind OriginKind => ValueOriginKind.Property;
    public ValueFlags DefaultFlags => ValueFlags.None;
    public IStackFrame OriginatingFrame => myOwner.ValueReference.OriginatingFrame;
    /// <summary>
    /// Writeable only when a setter exists. Otherwise SetValue throws a read-only error.
    /// </summary>
    public bool IsWriteable => Property.Setter != null;

    public IValueRole GetPrimaryRole(IValueFetchOptions options) => myRoleFactory.GetPrimaryRole(this, options);

    /// <summary>
    /// With no getter, the throw expression raises a value error that names the property before any
    /// call is made.
    /// </summary>
    public TValue GetValue(IValueFetchOptions options) =>
      myOwner.CallInstanceMethod(options, Property.Getter ?? throw ValueErrors.ValueError($"The property '{Property.Name}' has no getter"));

    public void SetValue(TValue value, IValueFetchOptions options) =>
      myOwner.CallInstanceMethod(options, Property.Setter ?? throw ValueErrors.ReadOnlyReference($"The property '{Property.Name}' has no setter"), value);
  }

  /// <summary>The result of calling an instance method without arguments; it is called again on each read.</summary>
  public class InstanceMethodInvocationValueReference<TValue> : IValueReference<TValue> where TValue : class
  {
    private readonly IObjectValueRole<TValue> myOwner;
    private readonly IMetadataMethodLite myMethod;
    private readonly IValueRoleFactory<TValue> myRoleFactory;

    public InstanceMethodInvocationValueReference([NotNull] IObjectValueRole<TValue> owner, [NotNull] IMetadataMethodLite method, [NotNull] IValueRoleFactory<TValue> roleFactory)
    {
      myOwner = owner;
      myMethod = method;
      myRoleFactory = roleFactory;
    }

    public IDebuggerHierarchyObject Parent => myOwner.ValueReference;
    public IMetadataTypeLite DeclaredType => myMethod.ReturnType;
    /// <summary>
    /// The method name with empty parentheses appended, so a method named Count shows as Count().
    /// </summary>
    public string DefaultName => myMethod.Name + "()";
    public ValueOriginKind OriginKind => ValueOriginKind.Other;
    /// <summary>
    /// Flagged read-only and reported as not writeable, matching SetValue, which always throws.
    /// </summary>
    public ValueFlags DefaultFlags => ValueFlags.IsReadOnly;
    public IStackFrame OriginatingFrame => myOwner.ValueReference.OriginatingFrame;
    public bool IsWriteable => false;

    public IValueRole GetPrimaryRole(IValueFetchOptions options) => myRoleFactory.GetPrimaryRole(this, options);

    /// <summary>
    /// Passes no arguments, so the method must be one that takes none.
    /// </summary>
    public TValue GetValue(IValueFetchOptions options) => myOwner.CallInstanceMethod(options, myMethod);

    public void SetValue(TValue value, IValueFetchOptions options) => throw ValueErrors.ReadOnlyReference("The value is read-only");
  }
}
