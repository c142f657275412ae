// Stand-in for the vendor's ICorDebug wrappers (ICorDebugGenericValueEx): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;
using System.Runtime.InteropServices;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  /// <summary>The bytes of a primitive or struct value, read and written as the framework's values.</summary>
  public static class ICorDebugGenericValueEx
  {
    /// <summary>Writes the bytes at the pointer over the value's.</summary>
    public static unsafe void WriteValue(ICorDebugGenericValue value, void* bytes, int size)
    {
      value.GetSize(out var length).AssertSucceeded("GetSize");
      if (length != size)
        throw new InvalidOperationException($"The value holds {length} bytes, not {size}");
      value.SetValue((IntPtr)bytes).AssertSucceeded("SetValue");
    }

    /// <summary>The primitive the value holds (bool, char, an integer or a floating-point number), of its element type.</summary>
    public static object GetValue(this ICorDebugGenericValue value)
    {
      value.GetType(out var type).AssertSucceeded("GetType");
      value.GetSize(out var size).AssertSucceeded("GetSize");
      var buffer = Marshal.AllocHGlobal((int)size);
      try
      {
        value.GetValue(buffer).AssertSucceeded("GetValue");
        return type switch
        {
          CorElementType.ELEMENT_TYPE_BOOLEAN => Marshal.ReadByte(buffer) != 0,
          CorElementType.ELEMENT_TYPE_CHAR => (char)Marshal.ReadInt16(buffer),
          CorElementType.ELEMENT_TYPE_I1 => (sbyte)Marshal.ReadByte(buffer),
          CorElementType.ELEMENT_TYPE_U1 => Marshal.ReadByte(buffer),
          CorElementType.ELEMENT_TYPE_I2 => Marshal.ReadInt16(buffer),
          CorElementType.ELEMENT_TYPE_U2 => (ushort)Marshal.ReadInt16(buffer),
          CorElementType.ELEMENT_TYPE_I4 => Marshal.ReadInt32(buffer),
          CorElementType.ELEMENT_TYPE_U4 => (uint)Marshal.ReadInt32(buffer),
          CorElementType.ELEMENT_TYPE_I8 => Marshal.ReadInt64(buffer),
          CorElementType.ELEMENT_TYPE_U8 => (ulong)Marshal.ReadInt64(buffer),
          CorElementType.ELEMENT_TYPE_R4 => BitConverter.Int32BitsToSingle(Marshal.ReadInt32(buffer)),
          CorElementType.ELEMENT_TYPE_R8 => BitConverter.Int64BitsToDouble(Marshal.ReadInt64(buffer)),
          CorElementType.ELEMENT_TYPE_I => Marshal.ReadIntPtr(buffer),
          CorElementType.ELEMENT_TYPE_U => (UIntPtr)(ulong)(long)Marshal.ReadIntPtr(buffer),
          _ => throw new InvalidOperationException($"A value of {type} is not a primitive")
        };
      }
      finally
      {
        Marshal.FreeHGlobal(buffer);
      }
    }

    /// <summary>Writes the boxed primitive (bool, char, an integer or a floating-point number) over the value.</summary>
    public static void SetValue(this ICorDebugGenericValue value, object primitive)
    {
      var size = Marshal.SizeOf(primitive is bool ? typeof(byte) : primitive is char ? typeof(ushort) : primitive.GetType());
      var buffer = Marshal.AllocHGlobal(size);
      try
      {
        switch (primitive)
        {
          case bool b: Marshal.WriteByte(buffer, b ? (byte)1 : (byte)0); break;
          case char c: Marshal.WriteInt16(buffer, (short)c); break;
          default: Marshal.StructureToPtr(primitive, buffer, false); break;
        }
        value.SetValue(buffer).AssertSucceeded("SetValue");
      }
      finally
      {
        Marshal.FreeHGlobal(buffer);
      }
    }
  }
}
