// Stand-in for the vendor's ICorDebug wrappers (ICorDebugEval): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
using System;

namespace JetBrains.Debugger.CorApi.ComInterop
{
  public interface ICorDebugEval
  {
    int CallFunction(ICorDebugFunction function, uint argCount, ICorDebugValue[] args);
    int NewObject(ICorDebugFunction constructor, uint argCount, ICorDebugValue[] args);
    int NewObjectNoConstructor(ICorDebugClass @class);
    int NewString(string value);
    int NewArray(CorElementType elementType, ICorDebugClass elementClass, uint rank, uint[] dims, uint[] lowBounds);
    int IsActive(out bool active);
    int Abort();
    int GetResult(out ICorDebugValue result);
    int GetThread(out ICorDebugThread thread);
    int CreateValue(CorElementType elementType, ICorDebugClass elementClass, out ICorDebugValue value);
  }
}
