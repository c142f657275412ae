// Stand-in for the vendor platform's IStickyLinesProcessor: finds the sticky regions of a language's tree.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.RdBackend.Common.Features.StickyLines.Processor
{
  public interface IStickyLinesProcessor : IRecursiveElementProcessor<StickyLinesConsumer>
  {
  }
}
