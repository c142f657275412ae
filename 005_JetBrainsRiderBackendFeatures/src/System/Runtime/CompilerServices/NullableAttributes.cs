/*
 * Declares internal copies of three compiler attribute types that each keep only their constructor
 * argument in a public readonly field, with AttributeUsage allowing a single, non-inherited use.
 */
using System;

#pragma warning disable 1591

// MelbeTra disable once CheckNamespace
namespace System.Runtime.CompilerServices
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
  internal sealed class NullableContextAttribute : Attribute
  {
    public readonly byte Flag;
    public NullableContextAttribute(byte a) => Flag = a;
  }

  [AttributeUsage(
    AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
    AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter,
    AllowMultiple = false, Inherited = false)]
  internal sealed class NullableAttribute : Attribute
  {
    public readonly byte[] NullableFlags;

    /// <summary>
    /// Wraps the single byte in a one-element array, so 1 becomes {1} and both constructors expose
    /// the flags as an array.
    /// </summary>
    public NullableAttribute(byte a) => NullableFlags = new byte[1] {a};

    /// <summary>
    /// Stores the caller's array itself, without copying it.
    /// </summary>
    public NullableAttribute(byte[] a) => NullableFlags = a;
  }

  /// <summary>
  /// Unlike the other two attributes, this one applies only to modules.
  /// </summary>
  [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
  internal sealed class RefSafetyRulesAttribute : Attribute
  {
    public readonly int Version;

    public RefSafetyRulesAttribute(int a) => Version = a;
  }
}
