// Stand-in for the vendor platform's BreakpointVariant: a range of a line where a breakpoint may
// stop, with its text and the function that holds it.
namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  public sealed class BreakpointVariant : IBreakpointVariant
  {
    public BreakpointVariant(int startOffset, int endOffset, string text, string containingFunctionPresentation, bool isMultiMethodBreakpoint)
    {
      StartOffset = startOffset;
      EndOffset = endOffset;
      Text = text;
      ContainingFunctionPresentation = containingFunctionPresentation;
      IsMultiMethodBreakpoint = isMultiMethodBreakpoint;
    }

    public int StartOffset { get; }
    public int EndOffset { get; }
    public string Text { get; }
    public string ContainingFunctionPresentation { get; }
    public bool IsMultiMethodBreakpoint { get; }
  }
}
