// Stand-in for the profiling engine's IMethodPrinter: prints a snapshot's methods (the timeline's
// call-tree component only keeps it).
namespace JetBrains.DotTrace.Features.Metadata
{
  public interface IMethodPrinter
  {
  }
}
