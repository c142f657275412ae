// Stand-in for the vendor's ICorDebug wrappers (ICorDebugEval2): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugEval2
  {
    int CallParameterizedFunction(ICorDebugFunction function, uint typeArgCount, ICorDebugType[] typeArgs, uint argCount, ICorDebugValue[] args);
    int CreateValueForType(ICorDebugType type, out ICorDebugValue value);
    int NewParameterizedObject(ICorDebugFunction constructor, uint typeArgCount, ICorDebugType[] typeArgs, uint argCount, ICorDebugValue[] args);
    int NewParameterizedObjectNoConstructor(ICorDebugClass @class, uint typeArgCount, ICorDebugType[] typeArgs);
    int NewParameterizedArray(ICorDebugType elementType, uint rank, uint[] dims, uint[] lowBounds);
    int NewStringWithLength(string value, uint length);
    int RudeAbort();
  }
}
