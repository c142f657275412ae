/*
 * Declares a non-inherited attribute, allowed once per target, that stores a byte array of flags;
 * each constructor only sets that array.
 */
#nullable enable

namespace System.Runtime.CompilerServices;

[AttributeUsage(
  AttributeTargets.Class | 
  AttributeTargets.Property | 
  AttributeTargets.Field | 
  AttributeTargets.Event | 
  AttributeTargets.Parameter | 
  AttributeTargets.ReturnValue | 
  AttributeTargets.GenericParameter,
  AllowMultiple = false,
  Inherited     = false)]
internal sealed class NullableAttribute : Attribute
{
  /// <summary>
  /// Wraps the single byte in a one-element array.
  /// </summary>
  public NullableAttribute(byte c) => NullableFlags = new[] {c};
  public NullableAttribute(byte[] c) => NullableFlags = c;

  public byte[] NullableFlags;
}
