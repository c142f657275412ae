// Stand-in for the vendor platform's LineBreakpoint: a breakpoint on a whole line, with the text of
// its condition, if any.
namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  public class LineBreakpoint : IBreakpoint
  {
    public LineBreakpoint() { }

    public LineBreakpoint(string condition) { Condition = condition; }

    public string Condition { get; }
  }
}
