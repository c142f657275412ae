// Stand-in for the vendor platform's Windows declarations: which parts of a thread's context to read (x64).
namespace JetBrains.Interop.WinApi
{
  public enum ContextFlagsMask : uint
  {
    CONTEXT_AMD64 = 0x00100000,
    CONTEXT_CONTROL = CONTEXT_AMD64 | 0x1,
    CONTEXT_INTEGER = CONTEXT_AMD64 | 0x2,
    CONTEXT_SEGMENTS = CONTEXT_AMD64 | 0x4,
    CONTEXT_FLOATING_POINT = CONTEXT_AMD64 | 0x8,
    CONTEXT_DEBUG_REGISTERS = CONTEXT_AMD64 | 0x10,
    CONTEXT_ALL = CONTEXT_CONTROL | CONTEXT_INTEGER | CONTEXT_SEGMENTS | CONTEXT_FLOATING_POINT | CONTEXT_DEBUG_REGISTERS
  }
}
