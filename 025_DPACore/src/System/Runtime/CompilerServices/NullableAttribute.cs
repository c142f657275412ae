namespace System.Runtime.CompilerServices;
#nullable disable
/// <summary>
/// Marked embedded so it stays internal to this assembly.
/// </summary>
[Microsoft.CodeAnalysis.EmbeddedAttribute]
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
                AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter,
  AllowMultiple = false, Inherited = false)]
internal sealed class NullableAttribute : Attribute
{
  /// <summary>
  /// First byte describes the annotated element; later bytes, if present, describe the types in its
  /// signature in order.
  /// </summary>
  public readonly byte[] NullableFlags;

  /// <summary>
  /// Represents a NullableAttribute with the first byte value identifying the nullability of the annotated
  /// element.
  /// </summary>
  public NullableAttribute(byte form) => NullableFlags = new byte[] { form };

  /// <summary>
  /// Represents a NullableAttribute with the first byte value identifying the nullability of the annotated element and
  /// the remaining an array of bytes with similar interpretation corresponding to the types used in the annotated
  /// method's signature.
  /// </summary>
  public NullableAttribute(byte[] form) => NullableFlags = form;
}
