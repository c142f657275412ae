// Stand-in for the vendor platform's DummyBreakpointVariant: the variant that stands for the whole
// line.
namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  public sealed class DummyBreakpointVariant : IBreakpointVariant
  {
  }
}
