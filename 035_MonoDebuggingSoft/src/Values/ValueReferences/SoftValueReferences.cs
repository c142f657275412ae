/*
 * Gives the values of a paused frame one reference shape: locals, arguments, this, static fields,
 * static properties and type objects. Each reference holds the frame and reads or writes only when
 * GetValue or SetValue is called, so a value is current as of that call. The role factory passed
 * to the base decides through GetPrimaryRole how a read value is presented. Static properties run
 * their accessors in the debuggee through SoftValueServices, so reading one runs code there.
 */
using JetBrains.Annotations;
using Mono.Debugger.Soft;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Soft.MetadataLite.SoftMetadataLite;
using StackFrame = Mono.Debugger.Soft.StackFrame;

namespace Mono.Debugging.Soft.Values.ValueReferences
{
  /// <summary>A value of a paused frame of the virtual machine, read and written through the frame when asked for.</summary>
  public abstract class SoftFrameValueReference : IValueReference<Value>
  {
    /// <summary>
    /// Asked for the presentation role of this reference on each GetPrimaryRole call.
    /// </summary>
    private readonly IValueRoleFactory<Value> myRoleFactory;

    protected SoftFrameValueReference([NotNull] IStackFrame<StackFrame> frame, [NotNull] IValueRoleFactory<Value> roleFactory)
    {
      Frame = frame;
      myRoleFactory = roleFactory;
    }

    /// <summary>
    /// Every read and write of the subclasses goes through this frame's soft StackFrame.
    /// </summary>
    [NotNull] protected IStackFrame<StackFrame> Frame { get; }

    public IDebuggerHierarchyObject Parent => Frame;

    public abstract IMetadataTypeLite DeclaredType { get; }

    public abstract string DefaultName { get; }

    public abstract ValueOriginKind OriginKind { get; }

    public ValueFlags DefaultFlags => ValueFlags.None;

    public IStackFrame OriginatingFrame => Frame;

    /// <summary>
    /// Writable by default; subclasses that cannot be assigned return false and throw from
    /// SetValue.
    /// </summary>
    public virtual bool IsWriteable => true;

    public IValueRole GetPrimaryRole(IValueFetchOptions options) => myRoleFactory.GetPrimaryRole(this, options);

    public abstract Value GetValue(IValueFetchOptions options);

    public abstract void SetValue(Value value, IValueFetchOptions options);

    public override string ToString() => DefaultName;
  }

  public class SoftLocalVariableReference : SoftFrameValueReference
  {
    private readonly LocalVariable myVariable;

    public SoftLocalVariableReference([NotNull] IStackFrame<StackFrame> frame, [NotNull] LocalVariable variable, [NotNull] IValueRoleFactory<Value> roleFactory)
      : base(frame, roleFactory) => myVariable = variable;

    public override IMetadataTypeLite DeclaredType => myVariable.Type.ToLite();

    public override string DefaultName => myVariable.Name;

    public override ValueOriginKind OriginKind => ValueOriginKind.LocalVariable;

    /// <summary>
    /// Read anew on each call, so a value changed by stepping shows its new content.
    /// </summary>
    public override Value GetValue(IValueFetchOptions options) => Frame.Frame.GetValue(myVariable);

    /// <summary>
    /// Writes straight into the local's slot in the debuggee's frame.
    /// </summary>
    public override void SetValue(Value value, IValueFetchOptions options) => Frame.Frame.SetValue(myVariable, value);
  }

  public class SoftArgumentReference : SoftFrameValueReference
  {
    private readonly ParameterInfoMirror myParameter;

    public SoftArgumentReference([NotNull] IStackFrame<StackFrame> frame, [NotNull] ParameterInfoMirror parameter, [NotNull] IValueRoleFactory<Value> roleFactory)
      : base(frame, roleFactory) => myParameter = parameter;

    public override IMetadataTypeLite DeclaredType => myParameter.ParameterType.ToLite();

    public override string DefaultName => myParameter.Name;

    public override ValueOriginKind OriginKind => ValueOriginKind.Argument;

    /// <summary>
    /// Read anew on each call from the frame's parameter slot.
    /// </summary>
    public override Value GetValue(IValueFetchOptions options) => Frame.Frame.GetValue(myParameter);

    /// <summary>
    /// Writes straight into the argument's slot in the debuggee's frame.
    /// </summary>
    public override void SetValue(Value value, IValueFetchOptions options) => Frame.Frame.SetValue(myParameter, value);
  }

  /// <summary>The object the frame's instance method runs on.</summary>
  public class SoftThisReference : SoftFrameValueReference
  {
    public SoftThisReference([NotNull] IStackFrame<StackFrame> frame, [NotNull] IValueRoleFactory<Value> roleFactory) : base(frame, roleFactory)
    {
    }

    /// <summary>
    /// The declaring type of the running method, which may differ from the runtime type of the
    /// object.
    /// </summary>
    public override IMetadataTypeLite DeclaredType => Frame.Frame.Method.DeclaringType.ToLite();

    public override string DefaultName => "this";

    public override ValueOriginKind OriginKind => ValueOriginKind.This;

    public override bool IsWriteable => false;

    public override Value GetValue(IValueFetchOptions options) => Frame.Frame.GetThis();

    /// <summary>
    /// Always throws, and IsWriteable reports false to match.
    /// </summary>
    public override void SetValue(Value value, IValueFetchOptions options) => throw new System.InvalidOperationException("'this' cannot be assigned");
  }

  /// <summary>A static field of a type, read in the frame's thread.</summary>
  public class SoftStaticFieldReference : SoftFrameValueReference
  {
    private readonly FieldInfoMirror myField;

    public SoftStaticFieldReference([NotNull] IStackFrame<StackFrame> frame, [NotNull] FieldInfoMirror field, [NotNull] IValueRoleFactory<Value> roleFactory)
      : base(frame, roleFactory) => myField = field;

    public override IMetadataTypeLite DeclaredType => myField.FieldType.ToLite();

    public override string DefaultName => myField.Name;

    public override ValueOriginKind OriginKind => ValueOriginKind.Other;

    /// <summary>
    /// Literal fields are constants with no storage, so they are reported read-only.
    /// </summary>
    public override bool IsWriteable => !myField.IsLiteral;

    /// <summary>
    /// The read is made with the frame's thread; SetValue passes no thread.
    /// </summary>
    public override Value GetValue(IValueFetchOptions options) => myField.DeclaringType.GetValue(myField, Frame.Frame.Thread);

    public override void SetValue(Value value, IValueFetchOptions options) => myField.DeclaringType.SetValue(myField, value);
  }

  /// <summary>A static property of a type: its getter called in the frame's thread when read, its setter when written.</summary>
  public class SoftStaticPropertyReference : SoftFrameValueReference, IPropertyValueReference<Value>
  {
    private readonly SoftValueServices myServices;

    /// <summary>
    /// The services act both as the role factory and as the caller of the accessors.
    /// </summary>
    public SoftStaticPropertyReference([NotNull] IStackFrame<StackFrame> frame, [NotNull] IMetadataPropertyLite property, [NotNull] SoftValueServices services)
      : base(frame, services)
    {
      Property = property;
      myServices = services;
    }

    public IMetadataPropertyLite Property { get; }

    public override IMetadataTypeLite DeclaredType => Property.Type;

    public override string DefaultName => Property.Name;

    public override ValueOriginKind OriginKind => ValueOriginKind.Property;

    /// <summary>
    /// Writable only when the property declares a setter.
    /// </summary>
    public override bool IsWriteable => Property.Setter != null;

    /// <summary>
    /// Calls the getter with no this value and no arguments, so each read runs the getter in the
    /// debuggee.
    /// </summary>
    public override Value GetValue(IValueFetchOptions options) =>
      myServices.CallMethod(Frame, options, Property.OwnerType, Property.Getter, System.Array.Empty<IMetadataTypeLite>(), null);

    /// <summary>
    /// A missing setter throws InvalidOperationException before any call; otherwise the new value
    /// is the setter's single argument.
    /// </summary>
    public override void SetValue(Value value, IValueFetchOptions options) =>
      myServices.CallMethod(Frame, options, Property.OwnerType, Property.Setter ?? throw new System.InvalidOperationException($"The property '{Property.Name}' has no setter"),
        System.Array.Empty<IMetadataTypeLite>(), null, value);
  }

  /// <summary>The type object (System.Type in the debuggee) of a type.</summary>
  public class SoftTypeObjectReference : SoftFrameValueReference
  {
    private readonly TypeMirror myType;

    public SoftTypeObjectReference([NotNull] IStackFrame<StackFrame> frame, [NotNull] TypeMirror type, [NotNull] IValueRoleFactory<Value> roleFactory)
      : base(frame, roleFactory) => myType = type;

    /// <summary>
    /// A type object reference reports no declared type.
    /// </summary>
    public override IMetadataTypeLite DeclaredType => null;

    public override string DefaultName => myType.FullName;

    public override ValueOriginKind OriginKind => ValueOriginKind.Other;

    public override bool IsWriteable => false;

    /// <summary>
    /// Each read asks the mirror for its type object again.
    /// </summary>
    public override Value GetValue(IValueFetchOptions options) => myType.GetTypeObject();

    public override void SetValue(Value value, IValueFetchOptions options) => throw new System.InvalidOperationException("The type object is read-only");
  }
}
