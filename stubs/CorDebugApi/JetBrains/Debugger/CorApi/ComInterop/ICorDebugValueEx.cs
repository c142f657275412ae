// Stand-in for the vendor's ICorDebug wrappers (ICorDebugValueEx): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  /// <summary>Plain accessors of values and breakpoints over the interfaces' methods.</summary>
  public static class ICorDebugValueEx
  {
    /// <summary>The value's exact type (its runtime type, with generic arguments).</summary>
    public static ICorDebugType GetExactType(this ICorDebugValue value) =>
      ResultEx.Get(((ICorDebugValue2)value).GetExactType(out var type), type, "GetExactType");

    /// <summary>The call stack the exception recorded when it was thrown, innermost frame first; null when it cannot be read.</summary>
    public static System.Collections.Generic.IList<CorDebugExceptionObjectStackFrame> GetExceptionCallStack(this ICorDebugExceptionObjectValue value) =>
      value.EnumerateExceptionCallStack(out var frames) >= 0 ? frames : null;

    public static CorElementType Type(this ICorDebugValue value) => ResultEx.Get(value.GetType(out var type), type, "GetType");

    public static bool IsNull(this ICorDebugReferenceValue value) => ResultEx.Get(value.IsNull(out var isNull), isNull, "IsNull");

    /// <summary>
    /// Writes the bytes of a primitive or struct value over the target's; with checkTypes, both
    /// must be of the same element type.
    /// </summary>
    public static void CopyTo(this ICorDebugValue source, ICorDebugValue target, bool checkTypes)
    {
      if (checkTypes && source.Type() != target.Type())
        throw new System.InvalidOperationException($"Cannot copy a value of {source.Type()} to one of {target.Type()}");
      if (source is not ICorDebugGenericValue from || target is not ICorDebugGenericValue to)
        throw new System.InvalidOperationException("Only primitive and struct values are copied");
      var size = ResultEx.Get(source.GetSize(out var length), length, "GetSize");
      var buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)size);
      try
      {
        from.GetValue(buffer).AssertSucceeded("GetValue");
        to.SetValue(buffer).AssertSucceeded("SetValue");
      }
      finally
      {
        System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
      }
    }

    /// <summary>A strong handle of the object the value is or refers to (it keeps the object while the debuggee runs); null for a value of no object.</summary>
    public static ICorDebugHandleValue GetStrongHandleValue(this ICorDebugValue value)
    {
      if (value is ICorDebugReferenceValue reference && (reference.IsNull() || reference.Dereference(out value) < 0))
        return null;
      return value is ICorDebugHeapValue2 heapValue && heapValue.CreateHandle(CorDebugHandleType.HANDLE_STRONG, out var handle) >= 0 ? handle : null;
    }

    public static uint GetRank(this ICorDebugType type) => ResultEx.Get(type.GetRank(out var rank), rank, "GetRank");

    public static ICorDebugClass GetClass(this ICorDebugType type) => ResultEx.Get(type.GetClass(out var @class), @class, "GetClass");

    /// <summary>The value itself: a non-null reference dereferenced, a boxed value unboxed, until neither is left.</summary>
    public static ICorDebugValue Unwrap(this ICorDebugValue value)
    {
      while (true)
      {
        if (value is ICorDebugReferenceValue reference && reference.IsNull(out var isNull) >= 0 && !isNull)
          value = ResultEx.Get(reference.Dereference(out var target), target, "Dereference");
        else if (value is ICorDebugBoxValue box)
          value = ResultEx.Get(box.GetObject(out var @object), @object, "GetObject");
        else
          return value;
      }
    }

    public static CorElementType Type(this ICorDebugType type) => ResultEx.Get(type.GetType(out var elementType), elementType, "GetType");

    public static ICorDebugFunction GetFunction(this ICorDebugFunctionBreakpoint breakpoint) =>
      ResultEx.Get(breakpoint.GetFunction(out var function), function, "GetFunction");
  }
}
