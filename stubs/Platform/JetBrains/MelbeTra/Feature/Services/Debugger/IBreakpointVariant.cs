// Stand-in for the vendor platform's IBreakpointVariant: a place on a line where a breakpoint may
// stop (the line itself, or one of the lambdas or calls on it).
namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  public interface IBreakpointVariant
  {
  }
}
