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
