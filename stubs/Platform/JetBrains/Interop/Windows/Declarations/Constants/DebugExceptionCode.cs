// Stand-in for the vendor platform's Windows declarations: the exception codes a debugger stops on.
namespace JetBrains.Interop.Windows.Declarations.Constants
{
  public enum DebugExceptionCode : uint
  {
    EXCEPTION_BREAKPOINT = 0x80000003,
    EXCEPTION_SINGLE_STEP = 0x80000004
  }
}
