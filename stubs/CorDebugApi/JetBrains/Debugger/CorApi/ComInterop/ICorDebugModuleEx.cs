// Stand-in for the vendor's ICorDebug wrappers (ICorDebugModuleEx): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  /// <summary>Plain accessors of modules over the interfaces' methods.</summary>
  public static class ICorDebugModuleEx
  {
    public static ICorDebugFunction GetFunctionFromToken(this ICorDebugModule module, uint methodDef) =>
      ResultEx.Get(module.GetFunctionFromToken(methodDef, out var function), function, "GetFunctionFromToken");

    public static ICorDebugFunction GetFunctionFromTokenSafe(this ICorDebugModule module, uint methodDef) =>
      module.GetFunctionFromToken(methodDef, out var function) >= 0 ? function : null;

    public static ICorDebugClass GetClassFromToken(this ICorDebugModule module, uint typeDef) =>
      ResultEx.Get(module.GetClassFromToken(typeDef, out var @class), @class, "GetClassFromToken");

    public static string GetName(this ICorDebugModule module) => ResultEx.Get(module.GetName(out var name), name, "GetName");

    public static string GetNameSafe(this ICorDebugModule module) => module != null && module.GetName(out var name) >= 0 ? name : null;

    public static ICorDebugAssembly GetAssembly(this ICorDebugModule module) => ResultEx.Get(module.GetAssembly(out var assembly), assembly, "GetAssembly");

    public static ICorDebugProcess GetProcess(this ICorDebugModule module) => ResultEx.Get(module.GetProcess(out var process), process, "GetProcess");

    public static bool IsJustMyCode(this ICorDebugModule module) => module.GetJMCStatus(out var isJustMyCode) >= 0 && isJustMyCode;

    public static bool IsDynamic(this ICorDebugModule module) => ResultEx.Get(module.IsDynamic(out var dynamic), dynamic, "IsDynamic");

    public static bool IsInMemory(this ICorDebugModule module) => ResultEx.Get(module.IsInMemory(out var inMemory), inMemory, "IsInMemory");
  }
}
