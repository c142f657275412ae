/*
 * Declares the attribute that records nullability flags for the C# compiler. The single-byte
 * constructor wraps its value in a one-element array, so both constructors store their input in
 * NullableFlags as a byte array.
 */
#pragma warning disable 1591

namespace System.Runtime.CompilerServices
{
  [AttributeUsage(
    AttributeTargets.Class |
    AttributeTargets.Event |
    AttributeTargets.Field |
    AttributeTargets.GenericParameter |
    AttributeTargets.Parameter |
    AttributeTargets.Property |
    AttributeTargets.ReturnValue,
    AllowMultiple = false,
    Inherited = false
  )]
  sealed class NullableAttribute : Attribute
  {
    public NullableAttribute(byte h) =>
      NullableFlags = new[] {h};

    public NullableAttribute(byte[] h) =>
      NullableFlags = h;

    // MelbeTra disable once InconsistentNaming
    public readonly byte[] NullableFlags;
  }
}
