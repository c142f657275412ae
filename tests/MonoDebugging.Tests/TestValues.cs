/*
 * Gives the session a value model for the test runtime. TestValueServices chooses a role for each
 * value: null, string, primitive, or object. An object role reads and writes fields by reflection
 * on the owning CLR type. TestTypeUniverse and TestTypes convert between CLR types and
 * metadata-lite types, and reified types are cached by full name. TestFrameValuesProvider exposes
 * the locals a test puts in TestDebuggee as TestLocalReferences that read and write their boxes
 * directly. TestExpressionEvaluator runs the session's C# evaluator with no type, import, method
 * or reference resolution, and any runtime call is refused.
 */
using System.Threading;
using Mono.Debugging.Backend.Values.Render.ChildrenRenderers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.Render;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Commons.Values.ValueRoles;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Evaluation.NewGen.Compilation;
using Mono.Debugging.Evaluation.OverloadResolution;
using Mono.Debugging.Evaluation.RuntimeInvocation;
using Mono.Debugging.Evaluation.TreeVisitor;
using Mono.Debugging.Evaluation.TypeResolution;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.Services;
using TypeSystem;
using TypeSystem.KnownTypes;

// The test runtime's values: the debuggee's objects are the test's own objects, read and written
// by reflection, and a frame's locals are boxes the test fills.

/// <summary>The locals of the test frames, by the method the frame runs.</summary>
[DebuggerSessionComponent]
public sealed class TestDebuggee
{
  /// <summary>
  /// Keyed by the frame's method and then by the local's name. Two frames running the same method
  /// therefore share one set of boxes, and a write through the debugger changes the box the test
  /// holds.
  /// </summary>
  public Dictionary<IMetadataMethodLite, Dictionary<string, StrongBox<object>>> Locals { get; } = new();
}

public static class TestTypes
{
  /// <summary>
  /// Looks in the core library first, then in this test assembly; returns null when neither has the
  /// name.
  /// </summary>
  public static Type ToClrType(IMetadataTypeLite type) =>
    typeof(object).Assembly.GetType(type.FullName) ?? typeof(TestTypes).Assembly.GetType(type.FullName);

  /// <summary>
  /// Rebuilds constructed generics from their parts. List&lt;int&gt; becomes the metadata List`1
  /// closed over Int32, and each argument is converted the same way, recursively.
  /// </summary>
  public static IMetadataTypeLite ToLite(Type type) =>
    type.IsConstructedGenericType
      ? ToLite(type.GetGenericTypeDefinition()).MakeGenericType(type.GetGenericArguments().Select(ToLite).ToArray())
      : TestMethods.Type(type.FullName);
}

[DebuggerSessionComponent]
public sealed class TestTypeUniverse : ITypeUniverse
{
  /// <summary>
  /// One reified type per full name, so repeated lookups and Base chains hand back the same
  /// instance.
  /// </summary>
  private readonly Dictionary<string, TestReifiedType> myTypes = new();
  [Injected] public TestValueServices Services { get; set; }

  /// <summary>
  /// Only the parsed full name is used. It is wrapped in FullNameOnly so the same ToClrType lookup
  /// can run, and the result is null when no CLR type has that name; the app-domain id is not read.
  /// </summary>
  public IMetadataTypeLite GetTypeByAssemblyQualifiedName(ulong appDomainId, JetBrains.Metadata.Reader.API.IMetadataType parsedTypeName) =>
    TestTypes.ToClrType(new FullNameOnly(parsedTypeName.FullName)) is { } type ? TestTypes.ToLite(type) : null;

  public IMetadataTypeLite GetTypeByAssemblyQualifiedName(IStackFrame frame, JetBrains.Metadata.Reader.API.IMetadataType parsedTypeName) =>
    GetTypeByAssemblyQualifiedName(1, parsedTypeName);

  /// <summary>
  /// The name string is parsed first, then looked up like an assembly-qualified name.
  /// </summary>
  public IMetadataTypeLite GetTypeByFullName(IStackFrame frame, string fullName) => GetTypeByAssemblyQualifiedName(frame, TypeNamesUtil.ParseTypeName(fullName));

  /// <summary>
  /// Creates the reified type on first request and caches it.
  /// </summary>
  public IReifiedType GetReifiedType(ulong appDomain, IMetadataTypeLite metadataType) =>
    myTypes.TryGetValue(metadataType.FullName, out var type) ? type : myTypes[metadataType.FullName] = new TestReifiedType(metadataType, this);

  /// <summary>
  /// No class initializers run; static fields of test types keep whatever the CLR gave them.
  /// </summary>
  public void RunClassInitializer(IReifiedType reifiedType, IStackFrame frame, IValueFetchOptions options) { }

  /// <summary>
  /// Carries nothing but a name. Every other member gives an empty or false answer so the value can
  /// pass where a metadata type is expected. Two of them are equal when their full names match.
  /// </summary>
  private sealed record FullNameOnly(string FullName) : IMetadataTypeLite
  {
    public string Name => FullName;
    public string ShortName => FullName;
    public string Namespace => "";
    public IMetadataAssemblyLite Assembly => null;
    public IMetadataTypeLite DeclaringType => null;
    public IMetadataTypeLite[] GenericArguments => Array.Empty<IMetadataTypeLite>();
    public int GenericParameterCount => 0;
    public bool IsGenericType => false;
    public bool IsConstructedGenericType => false;
    public bool IsGenericParameter => false;
    public bool IsCorLibType => false;
    public bool IsValueType => false;
    public bool IsEnum => false;
    public bool IsInterface => false;
    public bool IsArray => false;
    public bool IsPointer => false;
    public bool IsByRef => false;
    public int ArrayRank => 0;
    public IMetadataTypeLite ElementType => null;
    public IMetadataTypeLite GetBaseType() => null;
    public IMetadataTypeLite[] GetInterfaces() => Array.Empty<IMetadataTypeLite>();
    public IMetadataTypeLite GetGenericTypeDefinition() => this;
    public IMetadataTypeLite MakeGenericType(IMetadataTypeLite[] arguments) => throw new NotSupportedException();
    public IEnumerable<IMetadataMethodLite> GetMethods() => Array.Empty<IMetadataMethodLite>();
    public IEnumerable<IMetadataFieldLite> GetFields() => Array.Empty<IMetadataFieldLite>();
    public IEnumerable<IMetadataPropertyLite> GetProperties() => Array.Empty<IMetadataPropertyLite>();
    public bool HasCustomAttribute(string attributeFullName) => false;
    public IMetadataCustomAttributeLite[] CustomAttributes => Array.Empty<IMetadataCustomAttributeLite>();
    public bool Equals(IMetadataTypeLite other) => other?.FullName == FullName;
  }

  private sealed class TestReifiedType : IReifiedType<TestValue>
  {
    private readonly TestTypeUniverse myUniverse;

    public TestReifiedType(IMetadataTypeLite metadataType, TestTypeUniverse universe)
    {
      MetadataType = metadataType;
      myUniverse = universe;
    }

    public IMetadataTypeLite MetadataType { get; }
    /// <summary>
    /// Goes through the universe, so base types are cached too, and the chain ends where the
    /// metadata has no base.
    /// </summary>
    public IReifiedType Base => MetadataType.GetBaseType() is { } baseType ? myUniverse.GetReifiedType(1, baseType) : null;
    public IDebuggerHierarchyObject Parent => null;
    public IEnumerable<IValueReference> GetStaticFields(IStackFrame frame, Func<IMetadataFieldLite, bool> filter) => Array.Empty<IValueReference>();
    public IEnumerable<IValueReference> GetStaticProperties(IStackFrame frame, Func<IMetadataPropertyLite, bool> filter) => Array.Empty<IValueReference>();
    public IValueReference GetTypeObject(IStackFrame frame) => throw new NotSupportedException();
    public IValue GetTypeObjectValue(IStackFrame frame) => throw new NotSupportedException();
    public IEnumerable<IValue> GetStaticFieldValues(IStackFrame frame, Func<IMetadataFieldLite, bool> filter) => Array.Empty<IValue>();
    public IEnumerable<IValue> GetStaticPropertyValues(IStackFrame frame, Func<IMetadataPropertyLite, bool> filter) => Array.Empty<IValue>();
    public TestValue CallStaticMethod(IStackFrame frame, IValueFetchOptions options, Func<IMetadataMethodLite, bool> filter, params TestValue[] arguments) => throw new NotSupportedException();
    public TestValue CallStaticMethod(IStackFrame frame, IValueFetchOptions options, Func<IMetadataMethodLite, bool> filter, IMetadataTypeLite[] methodGenericArguments, params TestValue[] arguments) => throw new NotSupportedException();
    public TestValue CallStaticMethod(IStackFrame frame, IValueFetchOptions options, IMetadataMethodLite method, params TestValue[] arguments) => throw new NotSupportedException();
    /// <summary>
    /// The type object is the CLR Type wrapped as a value; the other type-object and static-call
    /// paths throw.
    /// </summary>
    public TestValue GetTypeObjectValue(IStackFrame frame, IValueFetchOptions options) => new(TestTypes.ToClrType(MetadataType));
  }
}

/// <summary>
/// One object serves as every value facade: each facade property returns this, so roles, values,
/// metadata and renderers share one instance.
/// </summary>
[DebuggerSessionComponent]
public sealed class TestValueServices : IValueServicesFacade<TestValue>, IValueRoleFactory<TestValue>, IValueFactory<TestValue>,
  IValueMetadataProvider<TestValue>, IMetadataLiteInvocator<TestValue>, IValueRenderers<TestValue>
{
  public TestValueServices(TestTypeUniverse typeUniverse)
  {
    TypeUniverse = typeUniverse;
    // The known types get the universe, and this object for each of their three service
    // parameters.
    KnownTypes = new KnownTypes<TestValue>(typeUniverse, this, this, this);
  }

  public IValueRoleFactory<TestValue> RoleFactory => this;
  public IValueFactory<TestValue> ValueFactory => this;
  public IValueMetadataProvider<TestValue> ValueMetadataProvider => this;
  public IValueRenderers<TestValue> ValueRenderers => this;
  public ITypeUniverse TypeUniverse { get; }
  public IKnownTypes<TestValue> KnownTypes { get; }

  /// <summary>
  /// Every reified type uses app domain 1, the only one the test frames report.
  /// </summary>
  private IReifiedType Reify(Type type) => TypeUniverse.GetReifiedType(1, TestTypes.ToLite(type));

  public IValueRole GetPrimaryRole(IValueReference<TestValue> reference, IValueFetchOptions options)
  {
    // A missing TestValue or a wrapped null both end in the null role.
    var value = reference.GetValue(options)?.Value;
    // Checks run in order. A string gets StringRole. A CLR primitive such as int, bool, char or
    // double gets PrimitiveRole. Anything else, decimal included, gets ObjectRole.
    return value switch
    {
      null => new NullRole(reference, TypeUniverse.GetReifiedType(1, reference.DeclaredType ?? TestTypes.ToLite(typeof(object)))),
      string => new StringRole(reference, Reify(typeof(string))),
      _ when value.GetType().IsPrimitive => new PrimitiveRole(reference, Reify(value.GetType())),
      _ => new ObjectRole(reference, Reify(value.GetType()), options, this)
    };
  }

  /// <summary>
  /// The boxing flag changes nothing here; object roles are always the same reflection-backed role.
  /// </summary>
  public IObjectValueRole<TestValue> CreateObjectRole(IValueReference<TestValue> reference, IReifiedType<TestValue> type, IValueFetchOptions creationOptions, bool boxing) =>
    new ObjectRole(reference, type, creationOptions, this);

  public bool IsValid(TestValue value) => true;

  /// <summary>
  /// Each factory wraps a new CLR object. Frames and options play no part.
  /// </summary>
  public TestValue CreatePrimitive(IStackFrame frame, IValueFetchOptions options, object value) => new(value);
  public TestValue CreateString(IStackFrame frame, IValueFetchOptions options, string s) => new(s);
  public TestValue CreateSzArray(IStackFrame frame, IValueFetchOptions options, IMetadataTypeLite elementType, int length) => new(Array.CreateInstance(TestTypes.ToClrType(elementType), length));
  public TestValue CreateNullReference(IStackFrame frame, IValueFetchOptions options) => new(null);
  public TestValue CreateNullReference(IStackFrame frame, IValueFetchOptions options, IMetadataTypeLite type) => new(null);
  /// <summary>
  /// Always runs a constructor. Activator picks the one that fits the unwrapped argument values.
  /// </summary>
  public TestValue CreateObjectWithConstructorIfNeeded(IStackFrame stackFrame, IEvaluationOptions options, IMetadataTypeLite type, TestValue[] args) =>
    new(Activator.CreateInstance(TestTypes.ToClrType(type), args.Select(x => x.Value).ToArray()));
  public TestValue CreateByteArray(IStackFrame frame, IValueFetchOptions options, byte[] values) => new(values);
  public TestValue CreateDecimal(IStackFrame frame, IValueFetchOptions options, decimal d) => new(d);

  /// <summary>
  /// The metadata type is taken from the runtime CLR type of the wrapped object.
  /// </summary>
  public IMetadataTypeLite GetValueType(TestValue value) => TestTypes.ToLite(value.Value.GetType());

  public TestValue CallMethod(IStackFrame frame, IValueFetchOptions options, IMetadataTypeLite constructedType, IMetadataMethodLite method,
    IMetadataTypeLite[] methodTypeArguments, TestValue thisObject, params TestValue[] arguments)
  {
    // Picks the first method, instance or static, public or not, whose name and parameter count
    // match; among same-count overloads, the order reflection gives decides.
    var clrMethod = TestTypes.ToClrType(constructedType).GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
      .First(x => x.Name == method.Name && x.GetParameters().Length == arguments.Length);
    // Arguments are unwrapped before the call, and a null this-object calls the method with no
    // target; the result is wrapped again.
    return new TestValue(clrMethod.Invoke(thisObject?.Value, arguments.Select(x => x.Value).ToArray()));
  }

  /// <summary>
  /// Throws the exception again instead of making a stub, so an evaluation failure ends the test.
  /// </summary>
  public IValueEntity GetValueStubForException(Exception exception, string name, IStackFrame frame) => throw exception;

  [Injected] public IEnumerable<IChildrenRenderer<TestValue>> ChildrenRenderers { get; set; }

  /// <summary>
  /// Children come from whichever injected renderers apply to the role.
  /// </summary>
  public IEnumerable<IValueEntity> GetChildren(IValueRole role, IMetadataTypeLite instanceType, IPresentationOptions options, CancellationToken token) =>
    ChildrenRenderersUtil.RenderChildren(ChildrenRenderers, role, instanceType, options, token);

  private abstract class RoleBase : IValueRole<TestValue>
  {
    protected RoleBase(IValueReference<TestValue> reference, IReifiedType type)
    {
      ValueReference = reference;
      ReifiedType = type;
    }

    public IValueReference<TestValue> ValueReference { get; }
    IValueReference IValueRole.ValueReference => ValueReference;
    public IReifiedType ReifiedType { get; }
    /// <summary>
    /// Reads the reference again on every call with fresh options, so a role sees later writes to
    /// the same local.
    /// </summary>
    protected object Value => ValueReference.GetValue(new EvaluationOptions()).Value;
  }

  private sealed class NullRole : RoleBase, INullValueRole
  {
    public NullRole(IValueReference<TestValue> reference, IReifiedType type) : base(reference, type) { }
  }

  private sealed class StringRole : RoleBase, IStringValueRole<TestValue>
  {
    public StringRole(IValueReference<TestValue> reference, IReifiedType type) : base(reference, type) { }
    public string GetString() => (string)Value;
  }

  private sealed class PrimitiveRole : RoleBase, IPrimitiveValueRole<TestValue>
  {
    public PrimitiveRole(IValueReference<TestValue> reference, IReifiedType type) : base(reference, type) { }
    public object GetPrimitive() => Value;
  }

  private sealed class ObjectRole : ObjectValueRoleBase<TestValue>
  {
    public ObjectRole(IValueReference<TestValue> reference, IReifiedType type, IValueFetchOptions options, TestValueServices services)
      : base(reference, type, options, services, services)
    {
    }

    /// <summary>
    /// Reads the current object through the options the role was created with.
    /// </summary>
    private object Object => ValueReference.GetValue(CreationOptions).Value;

    /// <summary>
    /// The base role keeps the same reference and only changes the type, so base-class fields are
    /// read from the same object.
    /// </summary>
    public override IObjectValueRole<TestValue> Base =>
      ReifiedType.Base is { } baseType ? new ObjectRole(ValueReference, baseType, CreationOptions, (TestValueServices)RoleFactory) : null;

    /// <summary>
    /// RuntimeHelpers.GetHashCode depends on object identity and ignores any overridden
    /// GetHashCode, so one object keeps one id.
    /// </summary>
    public override long UniqueId => RuntimeHelpers.GetHashCode(Object);

    /// <summary>
    /// Looks on the field's declaring type, not the object's runtime type. That lets a base role
    /// find fields the base type declares, including private ones.
    /// </summary>
    private FieldInfo GetClrField(IMetadataFieldLite field) =>
      TestTypes.ToClrType(field.OwnerType).GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    public override TestValue GetFieldValue(IMetadataFieldLite metadataField) => new(GetClrField(metadataField).GetValue(Object));

    /// <summary>
    /// Writes the unwrapped value into the live object, so the test sees the change at once.
    /// </summary>
    public override void SetFieldValue(IMetadataFieldLite metadataField, TestValue newValue) => GetClrField(metadataField).SetValue(Object, newValue.Value);
  }
}

/// <summary>A local of a test frame: a box the debuggee keeps the value in.</summary>
public sealed class TestLocalReference : IValueReference<TestValue>
{
  private readonly StrongBox<object> myBox;
  private readonly IValueRoleFactory<TestValue> myRoleFactory;

  public TestLocalReference(string name, StrongBox<object> box, IStackFrame frame, IValueRoleFactory<TestValue> roleFactory)
  {
    DefaultName = name;
    myBox = box;
    OriginatingFrame = frame;
    myRoleFactory = roleFactory;
  }

  public IDebuggerHierarchyObject Parent => OriginatingFrame;
  /// <summary>
  /// The declared type follows the box's current content and is null while the box is empty;
  /// GetPrimaryRole then falls back to object.
  /// </summary>
  public IMetadataTypeLite DeclaredType => myBox.Value == null ? null : TestTypes.ToLite(myBox.Value.GetType());
  public string DefaultName { get; }
  public ValueOriginKind OriginKind => ValueOriginKind.LocalVariable;
  public ValueFlags DefaultFlags => ValueFlags.None;
  public IStackFrame OriginatingFrame { get; }
  public bool IsWriteable => true;
  public IValueRole GetPrimaryRole(IValueFetchOptions options) => myRoleFactory.GetPrimaryRole(this, options);
  /// <summary>
  /// Each read wraps the box's content as it is right now.
  /// </summary>
  public TestValue GetValue(IValueFetchOptions options) => new(myBox.Value);
  /// <summary>
  /// Replaces the box's content, so the test's StrongBox and later reads see the new value.
  /// </summary>
  public void SetValue(TestValue value, IValueFetchOptions options) => myBox.Value = value.Value;
}

/// <summary>The values of the test frames: the locals the debuggee keeps for the frame's method.</summary>
[DebuggerSessionComponent]
public sealed class TestFrameValuesProvider : StackFrameValuesProviderBase<IMetadataMethodLite, TestValue>
{
  private readonly TestDebuggee myDebuggee;

  public TestFrameValuesProvider(ILogger logger, TestDebuggee debuggee) : base(logger) => myDebuggee = debuggee;

  /// <summary>
  /// Priority 10, and it applies to every frame, so this provider supplies the values of all test
  /// frames.
  /// </summary>
  public override int Priority => 10;

  public override bool IsApplicable(IStackFrame<IMetadataMethodLite> frame) => true;

  /// <summary>
  /// Test frames never have a this value.
  /// </summary>
  protected override IValueReference<TestValue> GetThisReference(IStackFrame<IMetadataMethodLite> frame, IPresentationOptions options) => null;

  /// <summary>
  /// A frame whose method has no entry in TestDebuggee has no locals. Otherwise each call makes new
  /// references, one per box, in the dictionary's order.
  /// </summary>
  public override IEnumerable<IValueReference<TestValue>> GetLocalVariablesReferences(IStackFrame<IMetadataMethodLite> frame, IPresentationOptions options) =>
    myDebuggee.Locals.TryGetValue(frame.Frame, out var locals)
      ? locals.Select(x => new TestLocalReference(x.Key, x.Value, frame, RoleFactory))
      : Enumerable.Empty<IValueReference<TestValue>>();

  /// <summary>
  /// Arguments are always empty; a test puts every value it needs among the locals.
  /// </summary>
  public override IEnumerable<IValueReference<TestValue>> GetArgumentReferences(IStackFrame<IMetadataMethodLite> frame, IValueFetchOptions options) =>
    Enumerable.Empty<IValueReference<TestValue>>();
}

/// <summary>The session's C# evaluator of the test runtime; the test calls no methods, so no method resolves.</summary>
[DebuggerSessionComponent]
public sealed class TestExpressionEvaluator : NRefactoryExpressionEvaluator<TestValue>
{
  public TestExpressionEvaluator(ILogger logger, TestValueServices services)
    : base(logger, new NoTypeResolver(), services, new NoImports(), new NoMethods(), new NoInvocations(), new NoReferences())
  {
  }

  private sealed class NoTypeResolver : IEvaluatorTypeResolver
  {
    /// <summary>
    /// Every identifier stays unresolved as a type.
    /// </summary>
    public string Resolve(IStackFrame ctx, IEvaluationOptions options, string identifier, Mono.Debugging.Client.SourceLocation location) => null;
  }

  private sealed class NoImports : IImportedNamespacesProvider
  {
    public IEnumerable<string> GetImports(IStackFrame frame, IEvaluationOptions options) => Array.Empty<string>();
  }

  private sealed class NoReferences : IRoslynReferencesProvider
  {
    public IEnumerable<Microsoft.CodeAnalysis.MetadataReference> GetReferences(IStackFrame frame) => Array.Empty<Microsoft.CodeAnalysis.MetadataReference>();
  }

  private sealed class NoMethods : IDebuggerMethodResolver
  {
    /// <summary>
    /// Every method, constructor and conversion lookup reports that no applicable method was found.
    /// </summary>
    private static IResolutionResult None => ResolutionResult<IMetadataTypeLite, IMetadataMethodLite>.NoApplicableMethods();
    public IResolutionResult ResolveStaticMethod(IStackFrame stackFrame, string methodName, IReifiedType ownerType, IReifiedType[] invocationGenericTypeArgs, params IReifiedType[] argTypes) => None;
    public IResolutionResult ResolveInstanceMethod(IStackFrame stackFrame, string methodName, IReifiedType ownerType, IReifiedType[] invocationGenericTypeArgs, params IReifiedType[] argTypes) => None;
    public IResolutionResult ResolveOwnMethod(IStackFrame stackFrame, string methodName, IReifiedType ownerType, IReifiedType[] invocationGenericTypeArgs, IReifiedType[] argTypes, BindingFlags flags) => None;
    public IResolutionResult ResolveExtensionMethod(IStackFrame stackFrame, string methodName, IReifiedType receiverType, IReifiedType[] invocationGenericTypeArgs, IReifiedType[] argTypes) => None;
    public IResolutionResult ResolveUserConversionOperator(IStackFrame stackFrame, IReifiedType from, IReifiedType to) => None;
    public IResolutionResult ResolveConstructor(IStackFrame stackFrame, IReifiedType type, params IReifiedType[] argTypes) => None;
    public IResolutionResult ResolveStaticConstructor(IStackFrame stackFrame, IReifiedType type) => None;
  }

  private sealed class NoInvocations : IRuntimeInvocator<TestValue>
  {
    /// <summary>
    /// Any attempt to run debuggee code throws NotSupportedException.
    /// </summary>
    public InvocationResult<TestValue> RuntimeInvoke(IStackFrame stackFrame, IValueFetchOptions options, InvocationInfo<TestValue> invocationInfo) => throw new NotSupportedException();
    public InvocationResult<TestValue> InvokeInstanceMethod(IStackFrame stackFrame, IValueFetchOptions options, TestValue target, string methodName, params TestValue[] argValues) => throw new NotSupportedException();
    public InvocationResult<TestValue> InvokeInstanceMethod(IStackFrame stackFrame, IValueFetchOptions options, TestValue target, string methodName, IReifiedType[] invocationTypeArgs, params TestValue[] argValues) => throw new NotSupportedException();
    public InvocationResult<TestValue> InvokeInstanceMethod(IStackFrame stackFrame, IValueFetchOptions options, IReifiedType targetTypeOverride, TestValue target, string methodName, IReifiedType[] invocationTypeArgs, IReifiedType[] argTypesOverride, params TestValue[] argValues) => throw new NotSupportedException();
  }
}
