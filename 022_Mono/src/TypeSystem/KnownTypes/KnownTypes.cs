using JetBrains.Annotations;
using MetadataLite.API;
using MetadataLite.Services;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Utils;
using TypeSystem.KnownTypes.Predefined;

namespace TypeSystem.KnownTypes
{
  /// <summary>
  /// Well-known types bound to one app domain, as obtained from IKnownTypes.ForDomain.
  /// </summary>
  public interface IDomainKnownTypes<TValue> where TValue : class 
  {
    [NotNull]
    IKnownTypes<TValue> KnownTypes { get; }

    ulong AppDomainId { get; }

    SystemAssemblyType<TValue> Assembly { get; }

    SystemTypeType<TValue> Type { get; }

    SystemArrayType<TValue> Array { get; }

    SystemObjectType<TValue> Object { get; }

    SystemStringType<TValue> String { get; }

    SystemDecimalType<TValue> Decimal { get; }

    SystemEnumType<TValue> Enum { get; }

    SystemByteType<TValue> Byte { get; }

    SystemVoidType<TValue> Void { get; }

    /// <summary>
    /// genericArg defaults to null. What a null argument selects is left to the implementation.
    /// </summary>
    SystemTaskType<TValue> GetTaskType(IMetadataTypeLite genericArg = null);

    SystemNullableType<TValue> GetNullableType(IMetadataTypeLite genericArg = null);

    /// <summary>
    /// Unlike the properties above, obtaining the helper needs a frame and fetch options.
    /// </summary>
    TargetDebuggingHelperType<TValue> DebuggingHelper(
      IStackFrame frame, 
      IValueFetchOptions options);

  }

  /// <summary>
  /// Also exposed by values through IInstanceOfKnownType, which links a value to the metaobject for
  /// its runtime type.
  /// </summary>
  public interface IKnownType<TValue>
  {
    IReifiedType<TValue> ReifiedType { get; }
  }

  /// <summary>
  /// Indicates that given value of type <see cref="TValue"/> has an implicit link to
  /// <see cref="IKnownType{TValue}"/> type instance.
  /// </summary>
  /// <remarks>For instance, "type type" value can be used to instantiate <see cref="SystemTypeType{TValue}"/> metaobject,
  /// and to refer programmatically to runtime type stored in value's field.</remarks>
  public interface IInstanceOfKnownType<TValue>
  {
    IReifiedType<TValue> ReifiedType { get; }
  }
}
