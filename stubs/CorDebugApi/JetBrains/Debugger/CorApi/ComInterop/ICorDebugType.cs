// Stand-in for the vendor's ICorDebug wrappers (ICorDebugType): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugType
  {
    int GetType(out CorElementType type);
    int GetClass(out ICorDebugClass @class);
    int GetBase(out ICorDebugType @base);
    int GetFirstTypeParameter(out ICorDebugType type);
    int EnumerateTypeParameters(out ICorDebugType[] types);
    int GetRank(out uint rank);
    int GetStaticFieldValue(uint fieldDef, ICorDebugFrame frame, out ICorDebugValue value);
  }
}
