// Stand-in for the vendor platform's IStickyLinesProcessorFactory: a language's maker of sticky-lines processors (a [Language] service).

namespace JetBrains.RdBackend.Common.Features.StickyLines.Processor
{
  public interface IStickyLinesProcessorFactory
  {
    IStickyLinesProcessor CreateProcessor();
  }
}
