/*
 * Sorts a metadata type by comparing its full name with the runtime's built-in type names, and
 * maps the type to the element type that signatures use. IsPrimitive is built on
 * GetMetadataElementType. A name outside the fixed table is sorted by the type's shape, tested in
 * this order: array (rank 1 gives SzArray), pointer, by-ref, value type, and otherwise class. So
 * the shape only counts when the name is not one of the listed ones.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.MetadataLite.API
{
  /// <summary>What the runtime's primitive types are, by their full names.</summary>
  public static class MetadataTypeLitePrimitivesEx
  {
    /// <summary>
    /// This compares only the name, by ordinal string equality. Any type whose full name is exactly
    /// this matches, whatever assembly declares it.
    /// </summary>
    public static bool IsBoolean([NotNull] this IMetadataTypeLite type) => type.FullName == "System.Boolean";

    /// <summary>
    /// Decimal has no element type of its own: GetMetadataElementType gives it ValueType, so
    /// IsPrimitive is false for it.
    /// </summary>
    public static bool IsDecimal([NotNull] this IMetadataTypeLite type) => type.FullName == "System.Decimal";

    public static bool IsDateTime([NotNull] this IMetadataTypeLite type) => type.FullName == "System.DateTime";

    public static bool IsTimeSpan([NotNull] this IMetadataTypeLite type) => type.FullName == "System.TimeSpan";

    /// <summary>
    /// Int32 maps to ElementType.I4, so IsPrimitive holds for it too.
    /// </summary>
    public static bool IsInt32([NotNull] this IMetadataTypeLite type) => type.FullName == "System.Int32";

    /// <summary>
    /// Void is the only name mapped to ElementType.Void, and IsPrimitive is false for it.
    /// </summary>
    public static bool IsVoid([NotNull] this IMetadataTypeLite type) => type.FullName == "System.Void";

    /// <summary>A struct, an enum or a primitive: a type whose values the runtime keeps by value.</summary>
    public static bool IsRuntimeValueType([NotNull] this IMetadataTypeLite type) => type.IsValueType;

    /// <summary>The primitive types: bool, char, the integers, the floating point numbers and the native integers.</summary>
    public static bool IsPrimitive([NotNull] this IMetadataTypeLite type) =>
      type.GetMetadataElementType() is ElementType.Boolean or ElementType.Char or ElementType.I1 or ElementType.U1 or ElementType.I2 or
        ElementType.U2 or ElementType.I4 or ElementType.U4 or ElementType.I8 or ElementType.U8 or ElementType.R4 or ElementType.R8 or
        ElementType.I or ElementType.U;

    /// <summary>The element type the runtime's signatures use for the type.</summary>
    public static ElementType GetMetadataElementType([NotNull] this IMetadataTypeLite type) => type.FullName switch
    {
      "System.Void" => ElementType.Void,
      "System.Boolean" => ElementType.Boolean,
      "System.Char" => ElementType.Char,
      "System.SByte" => ElementType.I1,
      "System.Byte" => ElementType.U1,
      "System.Int16" => ElementType.I2,
      "System.UInt16" => ElementType.U2,
      "System.Int32" => ElementType.I4,
      "System.UInt32" => ElementType.U4,
      "System.Int64" => ElementType.I8,
      "System.UInt64" => ElementType.U8,
      "System.Single" => ElementType.R4,
      "System.Double" => ElementType.R8,
      "System.String" => ElementType.String,
      "System.IntPtr" => ElementType.I,
      "System.UIntPtr" => ElementType.U,
      "System.Object" => ElementType.Object,
      _ when type.IsArray => type.ArrayRank == 1 ? ElementType.SzArray : ElementType.Array,
      _ when type.IsPointer => ElementType.Ptr,
      _ when type.IsByRef => ElementType.ByRef,
      _ when type.IsValueType => ElementType.ValueType,
      _ => ElementType.Class
    };
  }
}
