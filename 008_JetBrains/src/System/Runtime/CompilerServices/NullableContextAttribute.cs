/*
 * Declares the compiler's nullable context attribute; its constructor stores a single nullability
 * flag byte in Flag for the marked type or method.
 */
#pragma warning disable 1591

namespace System.Runtime.CompilerServices
{
  [AttributeUsage(
    AttributeTargets.Class |
    AttributeTargets.Delegate |
    AttributeTargets.Interface |
    AttributeTargets.Method |
    AttributeTargets.Struct,
    AllowMultiple = false,
    Inherited = false
  )]
  sealed class NullableContextAttribute : Attribute
  {
    public NullableContextAttribute(byte h) =>
      Flag = h;

    // MelbeTra disable once InconsistentNaming
    public readonly byte Flag;
  }
}
