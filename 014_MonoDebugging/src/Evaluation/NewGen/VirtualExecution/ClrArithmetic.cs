/*
 * Converts a boxed primitive to the primitive type that an element type names, wrapping and
 * truncating as the unchecked IL conv instructions do. Conv first turns bool and char into int. It
 * sends float, double and decimal through double, and passes every integer on as its 64-bit
 * pattern. ConvInteger then cuts the pattern to the target width. Its unsignedSource flag decides
 * whether the pattern is read as signed or unsigned when the target is R4 or R8.
 */
using System;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  /// <summary>The arithmetic of the runtime's evaluation stack, as the IL conversion instructions do it (unchecked).</summary>
  public sealed class ClrArithmetic
  {
    /// <summary>
    /// The class keeps no state, so this one instance serves every caller.
    /// </summary>
    public static readonly ClrArithmetic Instance = new();

    private ClrArithmetic()
    {
    }

    /// <summary>The primitive (a number, a char or a bool) converted to the primitive type of the element type, without overflow checks.</summary>
    public object Conv(object value, ElementType targetType)
    {
      // bool becomes 0 or 1 and char becomes its code, so both reach the integer cases below.
      if (value is bool b) value = b ? 1 : 0;
      if (value is char c) value = (int)c;
      unchecked
      {
        switch (value)
        {
          // A floating value goes to an unsigned target through ulong, and to a signed one through
          // long first; for example -1.0 to I4 gives (ulong)(long)-1, which ConvInteger cuts to
          // -1.
          case float or double:
          {
            var d = Convert.ToDouble(value);
            return targetType switch
            {
              ElementType.R4 => (float)d,
              ElementType.R8 => d,
              ElementType.U1 or ElementType.U2 or ElementType.U4 or ElementType.U8 or ElementType.U or ElementType.Char =>
                ConvInteger((ulong)d, targetType),
              _ => ConvInteger((ulong)(long)d, targetType)
            };
          }
          case ulong u:
            return ConvInteger(u, targetType, unsignedSource: true);
          case UIntPtr up:
            return ConvInteger(up.ToUInt64(), targetType, unsignedSource: true);
          // A native int is carried as its signed 64-bit pattern, so an R4 or R8 target reads it
          // as signed.
          case IntPtr ip:
            return ConvInteger((ulong)ip.ToInt64(), targetType);
          case decimal m:
            return Conv((double)m, targetType);
          // Signed sources are sign-extended into the pattern. byte, ushort and uint are flagged
          // unsigned, but their patterns are non-negative anyway. For example (sbyte)-1 gives all
          // ones, which R8 reads as -1.0.
          case sbyte or byte or short or ushort or int or uint or long:
            return ConvInteger((ulong)Convert.ToInt64(value), targetType, unsignedSource: value is byte or ushort or uint);
          default:
            throw new InvalidCastException($"Cannot convert {value?.GetType().Name ?? "null"} to {targetType}");
        }
      }
    }

    /// <summary>
    /// Keeps only the low bits the target holds; for example 4294967297 to I4 gives 1, and to
    /// Boolean gives true because any set bit counts.
    /// </summary>
    private static object ConvInteger(ulong bits, ElementType targetType, bool unsignedSource = false)
    {
      unchecked
      {
        return targetType switch
        {
          ElementType.Boolean => bits != 0,
          ElementType.Char => (char)bits,
          ElementType.I1 => (sbyte)bits,
          ElementType.U1 => (byte)bits,
          ElementType.I2 => (short)bits,
          ElementType.U2 => (ushort)bits,
          ElementType.I4 => (int)bits,
          ElementType.U4 => (uint)bits,
          ElementType.I8 => (long)bits,
          ElementType.U8 => bits,
          ElementType.I => (IntPtr)(long)bits,
          ElementType.U => (UIntPtr)bits,
          ElementType.R4 => unsignedSource ? (float)bits : (float)(long)bits,
          ElementType.R8 => unsignedSource ? (double)bits : (double)(long)bits,
          _ => throw new InvalidCastException($"Cannot convert a number to {targetType}")
        };
      }
    }
  }
}
