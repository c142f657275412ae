using System;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues
{
  /// <summary>A number, char or bool (or an enum value, by its number) of a primitive or enum type.</summary>
  public sealed class PrimitiveStackValue : IInterpreterStackValue
  {
    public PrimitiveStackValue([NotNull] object value, [NotNull] IMetadataType type)
    {
      Value = value;
      Type = type;
    }

    /// <summary>The value as the debugger's runtime holds it (an int, a double, a bool, ...).</summary>
    [NotNull] public object Value { get; }

    public IMetadataType Type { get; }

    /// <summary>The value converted (as IL converts, unchecked) to the primitive type T.</summary>
    public T GetPrimitiveValue<T>() =>
      Value is T value ? value : (T)ClrArithmetic.Instance.Conv(Value, ElementTypeOf(typeof(T)));

    public bool IsEquals(IInterpreterStackValue other) =>
      other is PrimitiveStackValue primitive && Equals(Normalize(Value), Normalize(primitive.Value));

    /// <summary>The value as the evaluation stack widens it: integers to long (or ulong), floats to double.</summary>
    private static object Normalize(object value) => value switch
    {
      bool b => b ? 1L : 0L,
      char c => (long)c,
      ulong u => u <= long.MaxValue ? (long)u : u,
      UIntPtr up => (long)up.ToUInt64(),
      IntPtr ip => ip.ToInt64(),
      float f => (double)f,
      double d => d,
      _ => Convert.ToInt64(value)
    };

    public override string ToString() => $"{Value} ({Type?.FullName})";

    private static ElementType ElementTypeOf(System.Type type) => System.Type.GetTypeCode(type) switch
    {
      TypeCode.Boolean => ElementType.Boolean, TypeCode.Char => ElementType.Char,
      TypeCode.SByte => ElementType.I1, TypeCode.Byte => ElementType.U1,
      TypeCode.Int16 => ElementType.I2, TypeCode.UInt16 => ElementType.U2,
      TypeCode.Int32 => ElementType.I4, TypeCode.UInt32 => ElementType.U4,
      TypeCode.Int64 => ElementType.I8, TypeCode.UInt64 => ElementType.U8,
      TypeCode.Single => ElementType.R4, TypeCode.Double => ElementType.R8,
      _ => type == typeof(IntPtr) ? ElementType.I : type == typeof(UIntPtr) ? ElementType.U
        : throw new InvalidCastException($"{type} is not a primitive type")
    };
  }
}
