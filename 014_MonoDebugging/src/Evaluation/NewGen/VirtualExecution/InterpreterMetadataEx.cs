using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  /// <summary>What the interpreter asks of metadata types: their runtime element kind, whether they are value types or enums, their defaults.</summary>
  public static class InterpreterMetadataEx
  {
    /// <summary>The type with the generic parameters of the method's owner type and of the method replaced by their arguments.</summary>
    [NotNull]
    public static IMetadataType SubstituteGenericArguments([NotNull] this IMetadataType type, [NotNull] MethodInstantiation method) =>
      type.SubstituteGenericArguments(method.Substitution);

    /// <summary>The class type with the generic parameters of the method's owner type and of the method replaced by their arguments.</summary>
    [NotNull]
    public static IMetadataClassType SubstituteGenericArguments([NotNull] this IMetadataClassType type, [NotNull] MethodInstantiation method) =>
      (IMetadataClassType)((IMetadataType)type).SubstituteGenericArguments(method.Substitution);

    /// <summary>The type (of a member of the owner type) with the owner's generic parameters replaced by its arguments.</summary>
    [NotNull]
    public static IMetadataType SubstituteGenericArguments([NotNull] this IMetadataType type, [NotNull] IMetadataClassType owner) =>
      type.SubstituteGenericArguments(MetadataUtil.GetSubstitutionDictionary(owner));

    /// <summary>The type a by-ref or pointer type refers to; other types as they are.</summary>
    [NotNull]
    public static IMetadataType UnwrapFromReferenceAndPointer([NotNull] this IMetadataType type) => type switch
    {
      IMetadataReferenceType reference => reference.Type,
      IMetadataPointerType pointer => pointer.Type,
      _ => type
    };

    /// <summary>The runtime's element kind of the type: a primitive's own, else class, value type, array, by-ref, pointer or generic parameter.</summary>
    public static ElementType ToElementType([NotNull] this IMetadataType type) => type switch
    {
      IMetadataArrayType array => array.IsVector ? ElementType.SzArray : ElementType.Array,
      IMetadataReferenceType => ElementType.ByRef,
      IMetadataPointerType => ElementType.Ptr,
      IMetadataTypeParameterReferenceType parameter => parameter.TypeParameter.MethodOwner != null ? ElementType.MVar : ElementType.Var,
      IMetadataClassType classType => classType.Type.FullyQualifiedName switch
      {
        "System.Void" => ElementType.Void, "System.Boolean" => ElementType.Boolean, "System.Char" => ElementType.Char,
        "System.SByte" => ElementType.I1, "System.Byte" => ElementType.U1, "System.Int16" => ElementType.I2,
        "System.UInt16" => ElementType.U2, "System.Int32" => ElementType.I4, "System.UInt32" => ElementType.U4,
        "System.Int64" => ElementType.I8, "System.UInt64" => ElementType.U8, "System.Single" => ElementType.R4,
        "System.Double" => ElementType.R8, "System.IntPtr" => ElementType.I, "System.UIntPtr" => ElementType.U,
        "System.String" => ElementType.String, "System.Object" => ElementType.Object,
        "System.TypedReference" => ElementType.TypedByRef,
        _ => classType.IsValueType() ? ElementType.ValueType : ElementType.Class
      },
      _ => ElementType.Class
    };

    /// <summary>Whether a value of the element type is a primitive that the IL conversions convert (a bool, a char, an integer, a floating-point number, a native integer).</summary>
    public static bool IsAtomicConvertibleValue(this ElementType type) =>
      type is >= ElementType.Boolean and <= ElementType.R8 or ElementType.I or ElementType.U;

    public static bool IsInt([NotNull] this IMetadataType type) => type.ToElementType() == ElementType.I4;

    public static bool IsBool([NotNull] this IMetadataType type) => type.ToElementType() == ElementType.Boolean;

    public static bool IsString([NotNull] this IMetadataType type) => type.ToElementType() == ElementType.String;

    /// <summary>Whether the type derives from System.Enum.</summary>
    public static bool IsEnum([NotNull] this IMetadataType type) =>
      type is IMetadataClassType { Type.IsResolved: true } classType && classType.Type.Base?.Type.FullyQualifiedName == "System.Enum";

    /// <summary>Whether the type is a value type: a primitive, an enum or a struct (it derives from System.ValueType and is not System.Enum).</summary>
    public static bool IsValueType([NotNull] this IMetadataType type) =>
      type is IMetadataClassType { Type.IsResolved: true } classType
      && classType.Type.FullyQualifiedName != "System.Enum"
      && classType.Type.Base?.Type.FullyQualifiedName is "System.ValueType" or "System.Enum";

    /// <summary>Whether the type is generic (a definition or an instance of one).</summary>
    public static bool IsGenericType([NotNull] this IMetadataType type) =>
      type is IMetadataClassType classType && (classType.Arguments.Length > 0 || classType.Type.TypeParameters.Length > 0);

    /// <summary>The enum's underlying integer type (the type of its instance field).</summary>
    [NotNull]
    public static IMetadataType GetUnderlyingEnumType([NotNull] this IMetadataType type) =>
      ((IMetadataClassType)type).Type.GetFields().FirstOrDefault(field => !field.IsStatic)?.Type
      ?? throw new InvalidOperationException($"{type.FullName} is not an enum");

    /// <summary>The generic type definition made with the arguments.</summary>
    [NotNull]
    public static IMetadataType MakeGenericType([NotNull] this IMetadataType type, [NotNull] IMetadataType[] arguments) =>
      type is IMetadataClassType classType
        ? new MetadataClassType(classType.Type, arguments)
        : throw new InvalidOperationException($"{type.FullName} is not a generic type definition");

    /// <summary>The value a location of the type starts with: zero, null, or an instance with default fields.</summary>
    [NotNull]
    public static IInterpreterStackValue CreateDefaultValue([NotNull] this IMetadataType type)
    {
      var elementType = type.ToElementType();
      if (elementType.ToPrimitiveType() is { } primitiveType)
        return new PrimitiveStackValue(Activator.CreateInstance(primitiveType), type);
      if (type.IsEnum())
        return new PrimitiveStackValue(Activator.CreateInstance(type.GetUnderlyingEnumType().ToElementType().ToPrimitiveType() ?? typeof(int)), type);
      if (elementType == ElementType.ValueType)
        return new ObjectStackValue((IMetadataClassType)type, false);
      return new NullStackValue(type);
    }

    /// <summary>Whether values of the kind are integers, chars or floating-point numbers.</summary>
    public static bool IsIntegralOrCharOrFloat(this ElementType elementType) =>
      elementType is ElementType.Char or ElementType.I1 or ElementType.U1 or ElementType.I2 or ElementType.U2 or ElementType.I4
        or ElementType.U4 or ElementType.I8 or ElementType.U8 or ElementType.R4 or ElementType.R8 or ElementType.I or ElementType.U;

    /// <summary>The debugger runtime's type of a primitive kind (bool, char, the numbers, nint, nuint); null for other kinds.</summary>
    [CanBeNull]
    public static Type ToPrimitiveType(this ElementType elementType) => elementType switch
    {
      ElementType.Boolean => typeof(bool), ElementType.Char => typeof(char),
      ElementType.I1 => typeof(sbyte), ElementType.U1 => typeof(byte), ElementType.I2 => typeof(short),
      ElementType.U2 => typeof(ushort), ElementType.I4 => typeof(int), ElementType.U4 => typeof(uint),
      ElementType.I8 => typeof(long), ElementType.U8 => typeof(ulong), ElementType.R4 => typeof(float),
      ElementType.R8 => typeof(double), ElementType.I => typeof(IntPtr), ElementType.U => typeof(UIntPtr),
      _ => null
    };
  }

  public static class ValueTypeEx
  {
    /// <summary>An IL boolean (an int32 on the stack): false for 0, true otherwise.</summary>
    public static bool ToBool(int value) => value != 0;
  }
}
