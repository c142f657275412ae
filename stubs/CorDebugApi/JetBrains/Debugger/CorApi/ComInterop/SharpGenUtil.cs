// Stand-in for the vendor's ICorDebug wrappers (SharpGenUtil): the CLR debugging API is the runtime's native
// library, which this machine cannot drive through COM interop; this stand-in only lets the code compile.
namespace JetBrains.Debugger.CorApi.ComInterop
{
  public static class SharpGenUtil
  {
    /// <summary>The result of a call that returns nothing: a value of the void element type, of no size and at no address.</summary>
    public sealed class ICorDebugVoidValue : ICorDebugValue
    {
      public static ICorDebugVoidValue Instance { get; } = new();

      private ICorDebugVoidValue()
      {
      }

      public int GetType(out CorElementType type)
      {
        type = CorElementType.ELEMENT_TYPE_VOID;
        return 0;
      }

      public int GetSize(out uint size)
      {
        size = 0;
        return 0;
      }

      public int GetAddress(out ulong address)
      {
        address = 0;
        return 0;
      }
    }
  }
}
