/*
 * Holds the well-known types of one app domain. Each one is a Lazy that finds its type by full
 * name in the session's type universe, reifies it for this domain and wraps it with a link back to
 * this object. The lookup therefore happens on first read, and later reads get the same wrapper.
 * Task, Nullable and the debugging-helper type are instead built afresh on each call. A type that
 * is missing from the domain throws a value error that names the type and the domain.
 */
using System;
using JetBrains.Annotations;
using Mono.Debugging.Backend;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using TypeSystem.KnownTypes.Predefined;

namespace TypeSystem.KnownTypes
{
  /// <summary>The well-known types of one app domain, looked up by name in the debuggee on first use.</summary>
  public class DomainKnownTypes<TValue> : IDomainKnownTypes<TValue> where TValue : class
  {
    private readonly Lazy<SystemAssemblyType<TValue>> myAssembly;
    private readonly Lazy<SystemTypeType<TValue>> myType;
    private readonly Lazy<SystemArrayType<TValue>> myArray;
    private readonly Lazy<SystemObjectType<TValue>> myObject;
    private readonly Lazy<SystemStringType<TValue>> myString;
    private readonly Lazy<SystemDecimalType<TValue>> myDecimal;
    private readonly Lazy<SystemEnumType<TValue>> myEnum;
    private readonly Lazy<SystemByteType<TValue>> myByte;
    private readonly Lazy<SystemVoidType<TValue>> myVoid;
    private readonly Lazy<SystemLinqEnumerableType<TValue>> myEnumerable;

    /// <summary>
    /// Nothing is looked up here; the Lazy fields only receive their factories.
    /// </summary>
    public DomainKnownTypes([NotNull] IKnownTypes<TValue> knownTypes, ulong appDomainId)
    {
      KnownTypes = knownTypes;
      AppDomainId = appDomainId;
      // Each wrapper gets this object, and through it the domain id and the shared factories and
      // invocator.
      myAssembly = new(() => new(Reify(SystemAssemblyType<TValue>.FullName), this));
      myType = new(() => new(Reify(SystemTypeType<TValue>.FullName), this));
      myArray = new(() => new(Reify(SystemArrayType<TValue>.FullName), this));
      myObject = new(() => new(Reify(SystemObjectType<TValue>.FullName), this));
      myString = new(() => new(Reify(SystemStringType<TValue>.FullName), this));
      myDecimal = new(() => new(Reify(SystemDecimalType<TValue>.FullName), this));
      myEnum = new(() => new(Reify(SystemEnumType<TValue>.FullName), this));
      myByte = new(() => new(Reify(SystemByteType<TValue>.FullName), this));
      myVoid = new(() => new(Reify(SystemVoidType<TValue>.FullName), this));
      myEnumerable = new(() => new(Reify(SystemLinqEnumerableType<TValue>.FullName), this));
    }

    /// <summary>
    /// The session-wide owner whose type universe, factories and invocator every wrapper uses.
    /// </summary>
    public IKnownTypes<TValue> KnownTypes { get; }
    public ulong AppDomainId { get; }

    public SystemAssemblyType<TValue> Assembly => myAssembly.Value;
    public SystemTypeType<TValue> Type => myType.Value;
    public SystemArrayType<TValue> Array => myArray.Value;
    public SystemObjectType<TValue> Object => myObject.Value;
    public SystemStringType<TValue> String => myString.Value;
    public SystemDecimalType<TValue> Decimal => myDecimal.Value;
    public SystemEnumType<TValue> Enum => myEnum.Value;
    public SystemByteType<TValue> Byte => myByte.Value;
    public SystemVoidType<TValue> Void => myVoid.Value;

    /// <summary><c>System.Linq.Enumerable</c>, which is found only once System.Linq is loaded into the domain.</summary>
    public SystemLinqEnumerableType<TValue> Enumerable => myEnumerable.Value;

    /// <summary><c>Task</c> for no argument, <c>Task&lt;T&gt;</c> otherwise.</summary>
    public SystemTaskType<TValue> GetTaskType(IMetadataTypeLite genericArg = null) =>
      new(genericArg == null ? Reify(SystemTaskType<TValue>.FullName) : ReifyGeneric(SystemTaskType<TValue>.FullName + "`1", genericArg), this);

    /// <summary>The open <c>Nullable&lt;T&gt;</c> for no argument, the closed one otherwise.</summary>
    public SystemNullableType<TValue> GetNullableType(IMetadataTypeLite genericArg = null) =>
      new(genericArg == null ? Reify(SystemNullableType<TValue>.FullName) : ReifyGeneric(SystemNullableType<TValue>.FullName, genericArg), this);

    /// <summary>
    /// Built on each call from the session's debugging-helper type for this frame and these
    /// options.
    /// </summary>
    public TargetDebuggingHelperType<TValue> DebuggingHelper(IStackFrame frame, IValueFetchOptions options) =>
      new(((IDebuggerSessionInternal<TValue>)frame.DebuggerSession).DebuggingHelper.GetHelperType(frame, options), this);

    /// <summary>
    /// Parses the full name and looks it up as an assembly-qualified name in this domain only.
    /// </summary>
    [NotNull]
    private IMetadataTypeLite Find([NotNull] string fullName) =>
      KnownTypes.TypeUniverse.GetTypeByAssemblyQualifiedName(AppDomainId, TypeNamesUtil.ParseTypeName(fullName))
      ?? throw ValueErrors.ValueError($"The type {fullName} is not loaded in the app domain {AppDomainId}");

    [NotNull]
    private IReifiedType<TValue> Reify([NotNull] string fullName) =>
      (IReifiedType<TValue>)KnownTypes.TypeUniverse.GetReifiedType(AppDomainId, Find(fullName));

    /// <summary>
    /// Closes the generic definition over one argument: System.Threading.Tasks.Task`1 with
    /// System.Int32 gives Task&lt;int&gt; reified for this domain.
    /// </summary>
    [NotNull]
    private IReifiedType<TValue> ReifyGeneric([NotNull] string fullName, [NotNull] IMetadataTypeLite argument) =>
      (IReifiedType<TValue>)KnownTypes.TypeUniverse.GetReifiedType(AppDomainId, Find(fullName).MakeGenericType(new[] { argument }));
  }
}
