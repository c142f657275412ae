// Stand-in for the vendor's ICorDebug wrappers (ComObjectEx): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  /// <summary>Another interface of the same runtime object (QueryInterface).</summary>
  public static class ComObjectEx
  {
    public static T QI<T>(this object obj) where T : class => obj as T;

    public static T QueryInterfaceOrNull<T>(this object obj) where T : class => obj as T;

    public static T QueryInterface<T>(this object obj) where T : class =>
      obj as T ?? throw new InvalidCastException($"{obj?.GetType().Name ?? "null"} does not implement {typeof(T).Name}");

    /// <summary>The interface, or an error with the message when the object does not implement it.</summary>
    public static T QIThrowError<T>(this object obj, string message) where T : class => obj as T ?? throw new InvalidCastException(message);

    public static T QIStrong<T>(this object obj) where T : class => obj.QueryInterface<T>();
  }
}
