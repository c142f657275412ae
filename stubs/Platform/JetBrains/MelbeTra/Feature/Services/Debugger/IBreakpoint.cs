// Stand-in for the vendor platform's IBreakpoint: a breakpoint that a line of a file may get.
namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  public interface IBreakpoint
  {
  }
}
